/*
 * Builds the level editor scene: the shared toast, fade and configuration, the editor-only
 * prefabs, and a top-down camera with corner images, panels and sliders. It also creates four tool
 * buttons, the trap and round option toggles, and a pause menu with save controls. Pressing a tool
 * button runs that tool's own toggle, then calls the Set method of each of the other three tools
 * with false. Panels, prefabs and sprites are handed to the scripts through fields rather than
 * looked up.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Scene 3: the editor that Editor builds from CurrentLevel, its camera, tools, panels and pause menu.</summary>
static partial class Scenes
{
    /// <summary>
    /// Editor-only prefabs, kept in static fields so that later loads of this scene reuse them.
    /// </summary>
    static GameObject plate, editorPlayer, editorGoal, editorKey;

    static void EditorPieces()
    {
        // Pieces must run first, because the wall, floor, trap, round, doorX and doorY fields used
        // below are only set there.
        Pieces();
        // plate is the last of the four to be assigned. Once it is set, an earlier load has
        // already made all four, and they are reused instead of being built twice.
        if (plate != null) return;
        plate = Prefab(Obj("Plate"));
        Obj("PlateFace", plate).AddComponent<MeshRenderer>();
        editorPlayer = Prefab(Obj("EditorPlayer"));
        CellCollider(editorPlayer, "Player");
        editorGoal = Prefab(Obj("EditorGoal"));
        CellCollider(editorGoal, "Finish");
        // Linked gives the key the same shape as a door: a KeyId with a hidden highlight and a
        // Key-tagged cell collider.
        editorKey = Linked("EditorKey", "Key");
    }

    static void LevelEditor()
    {
        Common();
        EditorPieces();
        var editor = Obj("Editor").AddComponent<Editor>();
        (editor.PLATE, editor.UnitX, editor.plane, editor.trap, editor.round) = (plate, wall, floor, trap, round);

        var cameraObject = Obj("Main Camera", null, "MainCamera");
        // A 90 degree turn about x points the camera straight down along the world's negative y
        // axis.
        cameraObject.transform.eulerAngles = new Vector3(90, 0, 0);
        var view = cameraObject.AddComponent<CameraEgle>();
        view.cmr = cameraObject.AddComponent<Camera>();
        (view.on, view.off) = (On, Off);
        // Each corner is a 200 by 200 rectangle placed by its pivot. The two bottom corners are at
        // x 100 and 1820, and the pause corner is at (1820, 980).
        view.left = Corner("LeftCorner", 100, 100);
        view.right = Corner("RightCorner", 1820, 100);
        view.pause_button = Corner("PauseCorner", 1820, 980);
        var panels = new[] { "PanelMove", "PanelZoom", "PanelRound", "PanelTrap", "PanelPlayer" };
        var panel = new GameObject[panels.Length];
        // Only indices 0 and 1 (move and zoom) start active. The round, trap and player panels
        // start hidden, so Tap and Show ignore their contents until they are shown.
        for (int i = 0; i < panels.Length; i++) panel[i] = Obj(panels[i], null, null, i < 2);
        (view.panelMove, view.panelZoom, view.panelRound, view.panelTrap, view.panelPlayer) = (panel[0], panel[1], panel[2], panel[3], panel[4]);
        view.slider = Slider("Sensitivity", panel[0], view, "OnChangeSensitivity");
        view.move_button = Button("Move", null, view, "ToggleMove");
        view.zoom_button = Button("Zoom", null, view, "ToggleZoom");
        // The zoom script gets the same Camera component as the view script.
        var zoom = Obj("ZoomControl").AddComponent<ZoomSlider>();
        zoom.cmr = view.cmr;
        zoom.slider = Slider("ZoomLevel", panel[1], zoom, "OnChange");

        var walls = Obj("WallTool").AddComponent<UnitBehaveir>();
        var traps = Obj("TrapTool").AddComponent<TrapInitialyze>();
        var rounds = Obj("RoundTool").AddComponent<RoundInitialyze>();
        var pieces = Obj("PieceTool").AddComponent<PlayerInit>();
        // On click, the tool's own toggle runs first, then the other three get false, in the order
        // the Also calls are chained.
        walls.button = Button("Walls", null, walls, "ToggleWall").Also(traps, "SetTrap", false).Also(rounds, "SetRound", false).Also(pieces, "SetPlayer", false);
        traps.button = Button("Traps", null, traps, "ToggleTrap").Also(walls, "SetWall", false).Also(rounds, "SetRound", false).Also(pieces, "SetPlayer", false);
        rounds.button = Button("Rounds", null, rounds, "ToggleRound").Also(walls, "SetWall", false).Also(traps, "SetTrap", false).Also(pieces, "SetPlayer", false);
        pieces.button = Button("Pieces", null, pieces, "TogglePlayer").Also(walls, "SetWall", false).Also(traps, "SetTrap", false).Also(rounds, "SetRound", false);
        // The same Pieces button is held both by the camera view and by the pieces tool.
        view.player_button = pieces.button;
        (walls.on, walls.off, traps.on, traps.off, rounds.on, rounds.off, pieces.on, pieces.off) = (On, Off, On, Off, On, Off, On, Off);
        (traps.trap, rounds.round) = (trap, round);
        (traps.panelMove, traps.panelZoom, traps.panelRound, traps.panelTrap, traps.panelPlayer) = (panel[0], panel[1], panel[2], panel[3], panel[4]);
        (rounds.panelMove, rounds.panelZoom, rounds.panelRound, rounds.panelTrap, rounds.panelPlayer) = (panel[0], panel[1], panel[2], panel[3], panel[4]);
        (pieces.panelMove, pieces.panelZoom, pieces.panelRound, pieces.panelTrap, pieces.panelPlayer) = (panel[0], panel[1], panel[2], panel[3], panel[4]);
        (pieces._player, pieces._goal, pieces._kies, pieces._doorx, pieces._doory) = (editorPlayer, editorGoal, editorKey, doorX, doorY);
        string[] options = { "Player", "Goal", "Key", "DoorX", "DoorY", "Delete" };
        pieces.options = new Button[options.Length];
        // Each option passes its index as argument, so Player sends 0 and Delete sends 5.
        for (int i = 0; i < options.Length; i++) pieces.options[i] = Button(options[i], panel[4], pieces, "SelectOption", i);

        // Kind 0 builds the trap controls inside panel 3, and kind 1 builds the round controls
        // inside panel 2. Both kinds get the same structure under different names.
        foreach (var (kind, name) in new[] { (0, "Trap"), (1, "Round") })
        {
            var home = panel[kind == 0 ? 3 : 2];
            string[] pairs = kind == 0 ? new[] { "TrapPlain", "TrapTurned", "TrapForward", "TrapReverse" } : new[] { "RoundDouble", "RoundSingle", "RoundForward", "RoundReverse" };
            // p = 0 uses names 0 and 1 of pairs with weight 1. p = 1 uses names 2 and 3 with
            // weight 2, for example TrapForward and TrapReverse.
            for (int p = 0; p < 2; p++)
            {
                var option = Obj(name + "Option" + (p + 1), home).AddComponent<OptionToggle>();
                (option.objectType, option.weight, option.on, option.off) = (kind, p + 1, On, Off);
                option.A = Button(pairs[2 * p], home, option, "SetA");
                option.B = Button(pairs[2 * p + 1], home, option, "SetB");
            }
            // The mode toggle keeps its default weight and pairs a Move button with a Delete
            // button, for example TrapMove and TrapDelete.
            var mode = Obj(name + "Mode", home).AddComponent<OptionToggle>();
            (mode.objectType, mode.on, mode.off) = (kind, On, Off);
            mode.A = Button(name + "Move", home, mode, "SetMove");
            mode.B = Button(name + "Delete", home, mode, "SetDelete");
        }

        var pauseMenu = Obj("PauseMenu");
        var pauseScript = pauseMenu.AddComponent<PauseScript>();
        pauseScript.pause_button = Button("Pause", null, pauseScript, "pause").gameObject;
        // The save window starts inactive inside the pause menu, so SaveAs and the name field
        // cannot be tapped until something shows the window.
        var saveWindow = Obj("SaveWindow", pauseMenu, null, false);
        var level = Obj("Level").AddComponent<CurrentLevel>();
        (level.resume, level.save_window) = (pauseMenu, saveWindow);
        // One click runs SaveKeyAndDoor on the pieces tool first, then the level's saveMaze with
        // the save window as argument.
        Button("Save", pauseMenu, pieces, "SaveKeyAndDoor").Also(level, "saveMaze", saveWindow);
        // The SaveName field is created inline as the call's argument, so saveAsMaze receives that
        // InputField component itself.
        Button("SaveAs", saveWindow, pieces, "SaveKeyAndDoor").Also(level, "saveAsMaze", Obj("SaveName", saveWindow).AddComponent<InputField>());
        Button("Resume", pauseMenu, pauseScript, "resume");
        Button("Home", pauseMenu, Obj("Menu").AddComponent<MenuButtonActions>(), "startGame", 0);
    }

    static Image Corner(string name, float x, float y)
    {
        // Each corner image also carries a Dimension whose panel is that same image.
        var image = Ui(name, null, x, y, 200, 200).AddComponent<Image>();
        image.gameObject.AddComponent<Dimension>().panel = image;
        return image;
    }

    static Slider Slider(string name, GameObject parent, object target, string method)
    {
        var slider = Obj(name, parent).AddComponent<Slider>();
        // Unlike a button's calls, no fixed arguments are stored with this call.
        slider.onValueChanged.AddCall(target, method);
        return slider;
    }
}
