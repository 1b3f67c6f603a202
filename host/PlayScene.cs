/*
 * Builds the play scene, along with the piece prefabs it shares with the editor. Pieces makes
 * every prefab once, guarded by wall, and gives each piece the tagged colliders that the scripts
 * and Host.Show look for; Spinner, CellCollider, Linked and Door are its building blocks. Play
 * then creates the cameras and the WallInitialyze that receives every prefab. It also creates the
 * clock, audio, finish and complete windows, joystick, pause menu, options and camera-turn area.
 * The same prefab fills all ten theme slots, so every theme index yields the same piece.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Scene 1: the stage that WallInitialyze builds from CurrentLevel, the clock, windows, pause menu and controls.</summary>
static partial class Scenes
{
    /// <summary>
    /// Shared with the editor scene, which reads them as well. They are set once and kept for later
    /// loads.
    /// </summary>
    static GameObject wall, floor, trap, round, key, doorX, doorY, goal, player;

    /// <summary>The pieces' prefabs, made once and shared by the play scene and the editor.</summary>
    static void Pieces()
    {
        // wall is assigned first, so a non-null wall means every prefab below already exists.
        if (wall != null) return;
        wall = Prefab(Obj("Wall"));
        // The child sits at half the box's size along x and y. The wall box therefore spans x 0 to
        // 1.3, y 0 to 1.5 and z -0.1 to 0.1 around the wall's origin.
        var wallCollider = Obj("wall", wall, "Wall").At(0.65f, 0.75f, 0).AddComponent<BoxCollider>();
        wallCollider.size = new Vector3(1.3f, 1.5f, 0.2f);

        floor = Prefab(Obj("Floor", null, "Ground"));
        // A 10 by 10 box of zero height, centred on the floor's origin and tagged Ground.
        floor.AddComponent<BoxCollider>().size = new Vector3(10, 0, 10);

        // The part names are passed in opposite order. For Trap, "axis" is the outer part; for
        // Round, "axis" is the inner part.
        trap = Spinner("Trap", "axis", "blade", typeof(Trap));
        round = Spinner("Round", "arm", "axis", typeof(Round));

        key = Prefab(Obj("Key"));
        // The highlight child starts inactive.
        key.AddComponent<KeyId>().highlight = Obj("Highlight", key, null, false);
        key.AddComponent<PickObjectMovement>();
        // The Key tag is on this trigger child, not on the root. Show therefore lists the key as
        // Key KeyCollider.
        var keyCollider = Obj("KeyCollider", key, "Key").AddComponent<SphereCollider>();
        keyCollider.isTrigger = true;
        doorX = Door("DoorX");
        doorY = Door("DoorY");

        // Here the Finish tag sits on the root. Its trigger spans y 0 to 1 and 0.4 either side of
        // the origin on x and z.
        goal = Prefab(Obj("Goal", null, "Finish"));
        var goalCollider = goal.AddComponent<BoxCollider>();
        goalCollider.isTrigger = true;
        goalCollider.center = new Vector3(0, 0.5f, 0);
        goalCollider.size = new Vector3(0.8f, 1, 0.8f);

        player = Prefab(Obj("Player"));
        // The ball, not the root, carries the Player tag, the Rigidbody, the collider and the
        // controllers.
        var ball = Obj("Ball", player, "Player").At(0, -0.3f, 0);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>().radius = 0.3f;
        // The camera is a sibling of the ball: 4 up and 3 back from the root, tilted 50 degrees
        // down.
        var camera = Obj("Camera", player).At(0, 4, -3);
        camera.transform.eulerAngles = new Vector3(50, 0, 0);
        ball.AddComponent<PlayerController>().cmr = camera.AddComponent<Camera>();
        ball.AddComponent<OnCollision>();
        camera.AddComponent<CameraController>().player = ball;
    }

    /// <summary>A trap or round: root ID, its spinning part and its axis, and a collider that leads back to the root.</summary>
    static GameObject Spinner(string name, string outer, string inner, System.Type spin)
    {
        var root = Prefab(Obj(name));
        var id = root.AddComponent<ID>();
        var outerPart = Obj(outer, root);
        var innerPart = Obj(inner, outerPart);
        // For a trap the blade spins and the axis is its Yaxis. For a round the arm spins and the
        // axis inside it is the Yaxis.
        var spinning = spin == typeof(Trap) ? innerPart : outerPart;
        id.obj = spinning;
        id.Yaxis = spin == typeof(Trap) ? outerPart : innerPart;
        spinning.AddComponent(spin);
        // The collider's tag is the piece's own name, Trap or Round, and that tag is how Show
        // finds it.
        CellCollider(root, name).AddComponent<UnitXX>().parent = root;
        return root;
    }

    /// <summary>A collider child inside the cell whose corner is the piece's position, where a click from above finds it.</summary>
    static GameObject CellCollider(GameObject root, string tag)
    {
        // A 0.5 by 1 by 0.5 box centred at (0.65, 0.5, 0.65) covers x and z 0.4 to 0.9 and y 0 to
        // 1 from the piece's position.
        var collider = Obj(tag + "Collider", root, tag).At(0.65f, 0.5f, 0.65f);
        collider.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.5f);
        return collider;
    }

    /// <summary>A piece the editor links: root KeyId with an inactive highlight child.</summary>
    static GameObject Linked(string name, string tag)
    {
        var root = Prefab(Obj(name));
        // The highlight child starts inactive.
        root.AddComponent<KeyId>().highlight = Obj("Highlight", root, null, false);
        CellCollider(root, tag);
        return root;
    }

    static GameObject Door(string tag)
    {
        // The door's name is also its collider's tag, so DoorX and DoorY pieces are told apart by
        // tag.
        var root = Linked(tag, tag);
        root.AddComponent<DoorAnim>();
        // DoorAnim's InsertKey looks up the Animator on its own object, so the Animator has to sit
        // on this same root.
        Animator(root);
        return root;
    }

    /// <summary>
    /// Ten references to one prefab, one per theme slot.
    /// </summary>
    static GameObject[] Themes(GameObject piece) => new[] { piece, piece, piece, piece, piece, piece, piece, piece, piece, piece };

    static void Play()
    {
        Common();
        Pieces();
        // Top and Medium both look straight down from 20 units up.
        var top = Obj("Top").At(0, 20, 0);
        top.transform.eulerAngles = new Vector3(90, 0, 0);
        var medium = Obj("Medium").At(0, 20, 0);
        medium.transform.eulerAngles = new Vector3(90, 0, 0);
        // Medium's Camera is created here and handed to TopCamera. Below, it is fetched again as
        // net.top2, so both refer to one component.
        top.AddComponent<TopCamera>().medium = medium.AddComponent<Camera>();
        // In this scene, only this camera carries the MainCamera tag.
        Obj("Build Camera", null, "MainCamera").AddComponent<Camera>().transform.eulerAngles = new Vector3(90, 0, 0);
        var net = Obj("WallNet", null, "WallNet").AddComponent<WallInitialyze>();
        net.Unit = Themes(wall);
        net.planeX = Themes(floor);
        net.TrapX = Themes(trap);
        net.Round = Themes(round);
        (net.Goal, net.Key, net.DoorX, net.DoorY, net.player) = (goal, key, doorX, doorY, player);
        net.top1 = top.AddComponent<Camera>();
        net.top2 = medium.GetComponent<Camera>();

        // The Time text starts inactive inside the Clock-tagged holder, and the Clock script sits
        // on the text's own object.
        Text("Time", Obj("Clock", null, "clock"), "", false).gameObject.AddComponent<Clock>();
        Obj("Audio", null, "Audio").AddComponent<AudioSource>();
        Obj("AudioWin", null, "AudioWin").AddComponent<AudioSource>();
        // The source built by Music is started here. The main menu builds the same source without
        // playing it.
        var music = Music();
        music.Play();

        // Each window panel starts inactive under an active, tagged holder, so the holder can be
        // found by tag while the panel stays hidden.
        var finishPanel = Obj("FinishPanel", Obj("FinishWindow", null, "FinishWindow"), null, false);
        Animator(finishPanel);
        Text("Title", finishPanel, "Level");
        var finish = finishPanel.AddComponent<Finish>();
        finish.current = Text("CurrentTime", finishPanel);
        finish.best = Text("BestTime", finishPanel);
        // Next is a child of the hidden panel, so it can only be tapped once the panel is active.
        Button("Next", finishPanel, finish, "NexLevel");
        var completePanel = Obj("CompletePanel", Obj("CompleteWindow", null, "CompleteWindow"), null, false);
        Animator(completePanel);
        Text("CompleteTitle", completePanel, "Complete");

        var joystick = Ui("Joystick", null, 100, 100, 300, 300);
        // With pivot (0, 0), the point (100, 100) is the lower-left corner, so the 300 by 300
        // joystick covers 100 to 400 on both axes.
        joystick.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
        joystick.AddComponent<Image>();
        Image("Knob", joystick);
        joystick.AddComponent<PlayerMovement>();

        var pauseMenu = Obj("PauseMenu");
        // The open and home states carry the Pause and quitGame behaviours, reached through the
        // triggers that the buttons below set.
        var menuAnimator = Animator(pauseMenu, ("open", new Pause()), ("home", new quitGame()));
        var pauseScript = pauseMenu.AddComponent<PauseScript>();
        // One click calls pause on PauseScript first, then sets the open trigger.
        var pauseButton = Button("Pause", null, pauseScript, "pause").Also(menuAnimator, "SetTrigger", "open");
        // The tag goes on the button's object through Component.tag.
        pauseButton.tag = "PauseButton";
        pauseScript.left = joystick;
        pauseScript.pause_button = pauseButton.gameObject;
        Button("Resume", pauseMenu, pauseScript, "resume");
        Button("Restart", pauseMenu, Obj("Menu").AddComponent<MenuButtonActions>(), "Restart");
        // Home calls no method directly; it only sets the animator's home trigger.
        Button("Home", pauseMenu, menuAnimator, "SetTrigger", "home");

        var options = Obj("Options").AddComponent<Options>();
        options.map_button = Button("Map", null, options, "ToggleCamera");
        options.audio_button = Button("Sound", null, options, "ToggleSound");
        options.audio = music;
        (options.top1, options.top2) = (net.top1, net.top2);
        (options.audio_on, options.audio_off, options.camera_on, options.camera_off) = (On, Off, On, Off);

        // An 800 by 600 touch area at (1400, 500) under the CameraR-tagged holder.
        var turnArea = Ui("TurnArea", Obj("CameraR", null, "CameraR"), 1400, 500, 800, 600);
        turnArea.AddComponent<Image>();
        var turn = turnArea.AddComponent<CameraMovement>();
        turn.full = Obj("Full", turnArea);
        turn.half = Obj("Half", turnArea);
    }
}
