/*
 * Registers the four scene builders by index and defines the main menu and level menu builders.
 * Every builder starts with Common, so each scene has the toast, the fade image and a
 * GameConfiguration. The main menu makes that configuration the target of its settings controls.
 * The level menu's row prefabs are kept in static fields and built only on first use.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The build list: each builder creates in code the objects that the scripts of that scene look
/// up or are handed, wired as shared/SCENES.md lays them out.
/// </summary>
static partial class Scenes
{
    public static void Register()
    {
        // Index 0 is the scene Host.Boot loads first.
        Engine.scenes[0] = MainMenu;
        Engine.scenes[1] = Play;
        Engine.scenes[2] = LevelMenu;
        Engine.scenes[3] = LevelEditor;
    }

    /// <summary>Every scene holds the toast, the fade animator and the configuration.</summary>
    static GameConfiguration Common()
    {
        // The Toast script sits on the tagged holder, while its animated panel, background and
        // text are children.
        var toast = Obj("Toast", null, "Toast");
        toast.AddComponent<Toast>();
        var panel = Obj("ToastPanel", toast);
        Animator(panel);
        Image("ToastBackground", panel);
        Text("ToastText", panel);
        // The fade image's close state carries StartNew.
        Animator(Obj("FadeImage", null, "FadeImage"), ("close", new StartNew()));
        // Returned so that MainMenu can wire its settings to it; the other builders ignore the
        // result.
        return Obj("Configuration").AddComponent<GameConfiguration>();
    }

    static void MainMenu()
    {
        var config = Common();
        // The menu camera stands at (34, 12, 0) with no rotation.
        var camera = Obj("Main Camera", null, "MainCamera").At(34, 12, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraAnimation>();
        // The music source is built but not started, unlike in the play scene.
        Music();
        var menu = Obj("Menu").AddComponent<MenuButtonActions>();
        // startGame gets 2, the level menu's index in Register.
        Button("Play", null, menu, "startGame", 2);
        Button("Quit", null, menu, "quit");

        // The two arrays are parallel: slider i calls handlers[i] and gets p = i. For example,
        // Audio is 3 and calls OnValueChangeAudio.
        string[] sliders = { "AccelerationX", "AccelerationY", "Rotation", "Audio", "TouchSense", "CameraSense" };
        string[] handlers = { "OnValueChangeX", "OnValueChangeY", "OnValueChangeR", "OnValueChangeAudio", "OnValueChangeTouchSense", "OnValueChangeCameraSense" };
        for (int i = 0; i < sliders.Length; i++)
        {
            var go = Obj(sliders[i]);
            var listener = go.AddComponent<SliderChangeListener>();
            // The Slider shares its object with the listener, and the value text is a child of
            // that object.
            listener.slider = go.AddComponent<Slider>();
            listener.p = i;
            listener.value = Text(sliders[i] + "Value", go);
            listener.slider.onValueChanged.AddCall(listener, handlers[i]);
        }
        var gravity = Obj("Gravity");
        var toggle = gravity.AddComponent<Toggle>();
        gravity.AddComponent<GravityInit>().gravity = toggle;
        // The call carries the Toggle itself as argument; a tap flips the toggle through isOn.
        toggle.onValueChanged.AddCall(config, "ToggleGravity", toggle);
        Button("Calibrate", null, config, "Calibrate");
        // The difficulty buttons pass 0, 1 and 2.
        Button("Easy", null, config, "SetLevel", 0);
        Button("Medium", null, config, "SetLevel", 1);
        Button("Hard", null, config, "SetLevel", 2);
        Button("Save", null, config, "SaveSettings");

        var themePanel = Obj("ThemePanel", Obj("ThemeHolder", null, "ThemeHolder"));
        var theme = themePanel.AddComponent<Theme>();
        theme.on = On;
        theme.off = Off;
        theme.themes = new Button[10];
        theme.theme_preview = new Sprite[10];
        // Each theme button gets a label, a preview image and a Lock image. Show marks the label
        // locked while its Lock sibling is active.
        for (int i = 0; i < 10; i++)
        {
            var b = Button("Theme " + i, themePanel, theme, "SelectTheme", i);
            Text("Label", b.gameObject, "Theme " + i);
            Image("Preview", b.gameObject);
            Image("Lock", b.gameObject);
            theme.themes[i] = b;
            theme.theme_preview[i] = new Sprite { name = "preview " + i };
        }
        Button("Themes", null, theme, "init");

        var grid = Obj("Grid").AddComponent<Grid>();
        grid.xSize = 10;
        grid.ySize = 5;
        var cubeObject = Obj("RCube");
        cubeObject.AddComponent<MeshFilter>();
        cubeObject.AddComponent<MeshRenderer>();
        var cube = cubeObject.AddComponent<RCube>();
        cube.xSize = cube.ySize = cube.zSize = 4;
        cube.roundness = 0.5f;
    }

    static AudioSource Music()
    {
        var music = Obj("Music");
        var volume = music.AddComponent<VolumeInit>();
        volume.audio = music.AddComponent<AudioSource>();
        volume.background = true;
        return volume.audio;
    }

    /// <summary>
    /// Row prefabs for the two lists, made on the first load of the level menu and reused on later
    /// loads.
    /// </summary>
    static GameObject buildRow, ownRow;

    static void LevelMenu()
    {
        Common();
        // The nesting is LevelHolder (tagged) > LevelPanel > BuildLevels (also tagged), and
        // BuildLevels lists the built-in levels.
        var list = Obj("BuildLevels", Obj("LevelPanel", Obj("LevelHolder", null, "LevelHolder")), "BuildLevels");
        var builtIn = list.AddComponent<YourLevels>();
        builtIn.build = true;
        builtIn.container = Obj("Content", list);
        // The static field is assigned inside the expression, so LevelRow runs only while buildRow
        // is null.
        builtIn.level_view = buildRow != null ? buildRow : buildRow = LevelRow("BuildLevel", true);
        // The own-levels list has no holder and no tag, and leaves build at its default.
        var own = Obj("YourLevels");
        var yours = own.AddComponent<YourLevels>();
        yours.container = Obj("Content", own);
        yours.level_view = ownRow != null ? ownRow : ownRow = LevelRow("OwnLevel", false);

        var form = Obj("CreateForm");
        var create = form.AddComponent<Create>();
        create.level_name = Obj("Name", form).AddComponent<InputField>();
        create.x = Obj("Width", form).AddComponent<InputField>();
        create.y = Obj("Height", form).AddComponent<InputField>();
        Button("Create", form, create, "create");
        Button("Random", form, create, "CreateRandom");
        // Back passes 0, the main menu's index.
        Button("Back", null, Obj("Menu").AddComponent<MenuButtonActions>(), "startGame", 0);
    }

    /// <summary>The level view prefabs: a built-in row has a lock and a best time, an own row an Edit button.</summary>
    static GameObject LevelRow(string name, bool builtIn)
    {
        var root = Prefab(Obj(name));
        root.AddComponent<Image>();
        var button = root.AddComponent<Button>();
        var level = root.AddComponent<LevelButton>();
        level.text = Text("Label", root);
        if (builtIn)
        {
            // A built-in row calls OnClickBuild and gets Lock and BestTime children.
            button.onClick.AddCall(level, "OnClickBuild");
            Image("Lock", root);
            Text("BestTime", root);
        }
        else
        {
            // An own row's body calls OnClick with 1 and its Edit child calls it with 3, the play
            // and editor indices in Register.
            button.onClick.AddCall(level, "OnClick", 1);
            Button("Edit", root, level, "OnClick", 3);
        }
        return root;
    }
}
