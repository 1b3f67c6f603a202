/*
 * Drives the game end to end through the Setup host with typed commands such as tap, tilt, drag,
 * wait and show, then checks the printed scene and the scripts' static state. Each test first
 * boots a fresh game through Setup.Start, which empties the data folder and resets every static.
 * Small helpers read live scene objects or CurrentLevel each time they are used, so values taken
 * before and after a command can be compared.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Sharing the "game" collection with SaveAndConfigTests keeps these tests from running at the same
/// time as them, since both change the same statics and the same data folder.
/// </summary>
[Collection("game")]
public class PlayTests
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so every test starts from its own clean boot.
    /// </summary>
    public PlayTests() => Setup.Start();

    /// <summary>
    /// Reads the position again on every use, and throws if no active object is named Ball, because
    /// Setup.Object uses First.
    /// </summary>
    static Vector3 Ball => Setup.Object("Ball").transform.position;
    /// <summary>
    /// Takes the n-th DoorX-tagged object in SceneObjects order and reads the Animator on it or on
    /// a parent; ElementAt throws when there are fewer than n + 1 doors.
    /// </summary>
    static string DoorState(int n) => Engine.SceneObjects.Where(g => g.tag == "DoorX").ElementAt(n).GetComponentInParent<Animator>().state;

    /// <summary>An own level, 6 by 6 without walls: player at (0, 0), keys at (1, 0) and (2, 0), goal at (5, 0).</summary>
    static void SaveOwnLevel(string name)
    {
        CurrentLevel.init(6, 6, name);
        // Two keys, stored as coordinate pairs.
        CurrentLevel.key = new List<int> { 1, 0, 2, 0 };
        CurrentLevel.doorX = new List<int> { 3, 3, 4, 4 };
        // The key-to-door links must give the order the keys test expects: the first key opens
        // door 0, and door 1 stays idle until both keys are taken.
        CurrentLevel.linkX = new List<List<bool>> { new List<bool> { false, false }, new List<bool> { true, false }, new List<bool> { true, true } };
        CurrentLevel.linkY = new List<List<bool>> { new List<bool> { false, false } };
        CurrentLevel.goal = new Vector3(5, 0, 0);
        // Saves the level under its name, and the tests then tap that name in the level list.
        CurrentLevel.saveGame(name);
    }

    [Fact]
    public void StageOneBuildsAndTheBallRollsWithTiltAndTheCameraFollows()
    {
        var shown = Setup.Run("tap Play", "tap Level 001  6x6", "show");

        Assert.Equal(1, Engine.sceneIndex);
        Assert.Contains("Time: 0 : 0", shown);
        Assert.Equal(new Vector3(0.62f, 1, 0.62f), Setup.Object("Floor (Clone)").transform.localScale);
        Assert.Contains("Finish Goal (Clone) at (5.00, 0.00, 5.00)", shown);
        Assert.Contains("Player Ball at (0.00, 0.50, 0.00)", shown);
        // The 4 is added to the raised inner walls, so the count covers every active Wall-tagged
        // object.
        Assert.Equal(4 + RaisedInnerWalls(), Engine.SceneObjects.Count(g => g.tag == "Wall" && g.activeInHierarchy));
        // A 6 by 6 grid has 60 inner walls, 30 in each direction; a maze that joins all 36 cells
        // opens 35 of them, so 25 stay raised.
        Assert.Equal(60 - 35, RaisedInnerWalls());
        var camera = Setup.Object("Camera").transform;
        // Captured before the tilt so that the check below can show the camera keeps its distance
        // while the ball moves.
        float distance = (camera.position - Ball).magnitude;

        Setup.Run("tilt 0.5 0", "wait 0.5");

        // Requires movement mostly along x: with x = 1, z must stay under 0.2.
        Assert.True(Ball.x > 0.5f && Ball.x > 5 * Mathf.Abs(Ball.z), "ball at " + Ball);
        Assert.Equal(distance, (camera.position - Ball).magnitude, 2);
    }

    /// <summary>The inner walls that the stage keeps; a maze of 36 cells opens 35 of the 60.</summary>
    static int RaisedInnerWalls()
    {
        int raised = 0;
        for (int i = 0; i < 6; i++)
            for (int j = 0; j < 6; j++)
            {
                // The j > 0 and i > 0 guards leave 5 candidates in each of 6 rows for each array,
                // 30 + 30 = 60. Note that wallX is indexed [j, i], transposed from wallY.
                if (j > 0 && CurrentLevel.wallY[i, j]) raised++;
                if (i > 0 && CurrentLevel.wallX[j, i]) raised++;
            }
        return raised;
    }

    [Fact]
    public void WithGravityOffTheJoystickMovesTheBallAndTheTurnAreaTurnsTheCamera()
    {
        Setup.Run("tap Gravity", "tap Play", "tap Level 001  6x6");
        var camera = Setup.Object("Camera").transform;
        float yaw = camera.eulerAngles.y;

        // With gravity off, the joystick drag is expected to move the ball along +z only.
        Setup.Run("drag Joystick 250 400", "wait 0.5", "lift Joystick");

        Assert.True(Ball.z > 0.5f && Mathf.Abs(Ball.x) < 0.01f, "ball at " + Ball);

        Setup.Run("drag TurnArea 1400 500", "drag TurnArea 1600 500", "wait 0.2");

        // Two drags 200 pixels apart should turn the camera by 200 * camera_sense / 2 degrees;
        // with camera_sense 0.75 that is 75 degrees, wrapped to 0–360 and compared to one decimal
        // place.
        Assert.Equal((yaw + 200 * GameConfiguration.camera_sense / 2) % 360, camera.eulerAngles.y, 1);
    }

    [Fact]
    public void KeysOpenTheirDoorsAndADoorWithTwoKeysWaitsForBoth()
    {
        SaveOwnLevel("Keys");
        Setup.Run("tap Play", "tap Keys");
        Assert.Equal(("idle", "idle"), (DoorState(0), DoorState(1)));

        // The gentle tilt rolls the ball toward the keys. Each loop stops when a key disappears,
        // or when the ball passes that key's x even if the key stays, and the assert after it then
        // fails.
        Setup.Run("tilt 0.2 0");
        while (Engine.SceneObjects.Count(g => g.tag == "Key") == 2 && Ball.x < 1) Setup.Run("wait 0.05");

        Assert.Equal(1, Engine.SceneObjects.Count(g => g.tag == "Key"));
        Assert.Equal(("open", "idle"), (DoorState(0), DoorState(1)));

        while (Engine.SceneObjects.Count(g => g.tag == "Key") == 1 && Ball.x < 2) Setup.Run("wait 0.05");

        Assert.Equal(0, Engine.SceneObjects.Count(g => g.tag == "Key"));
        Assert.Equal(("open", "open"), (DoorState(0), DoorState(1)));
    }

    [Fact]
    public void ReachingTheGoalStopsTheClockShowsTheTimesAndOpensTheNextStage()
    {
        // The two seconds of waiting before the tilt add to the clock before the ball starts to
        // roll.
        Setup.Run("tap Play", "tap Level 001  6x6", "wait 2", "tilt 0.5 0.5");

        var shown = Setup.Run("wait 2", "show");

        Assert.Contains("Title: Level 1 Complete", shown);
        Assert.Contains("CurrentTime: 00 : 03", shown);
        Assert.Contains("BestTime: Best Time: 00 : 03", shown);
        // After the goal the running "Time: 0 : " label must no longer be printed.
        Assert.DoesNotContain("Time: 0 : ", shown);
        Assert.Equal((1, 3), (GameConfiguration.game_level, GameConfiguration.best_times[0]));
        // Clearing the unlock in memory and importing it back shows that the next stage's unlock
        // was already exported to the config file.
        GameConfiguration.level_mask[1] = false;
        GameConfiguration.Import();
        Assert.True(GameConfiguration.level_mask[1]);

        // The tilt is reset so the ball stays at its start on the next stage.
        shown = Setup.Run("tilt 0 0", "tap Next", "show");

        Assert.Contains("Namae: Level 002  6x6", shown);
        Assert.Equal((6, 1), (CurrentLevel.X, Engine.sceneIndex));
        Assert.Contains("Player Ball at (0.00, 0.50, 0.00)", shown);
    }

    [Fact]
    public void OwnLevelsKeepNoBestTimeAndTheLastOneOfAListShowsTheCompleteWindow()
    {
        SaveOwnLevel("A");
        SaveOwnLevel("B");
        Setup.Run("tap Play");
        // Uses the first name from Levels.custom_level_names rather than assuming the list starts
        // with A.
        Setup.Run("tap " + Levels.custom_level_names[0], "tilt 0.5 0");

        var shown = Setup.Run("wait 3", "show");

        Assert.Contains("Title: Level 1 Complete", shown);
        // Own levels show a zero best time and leave every best_times entry at zero.
        Assert.Contains("BestTime: Best Time: 00 : 00", shown);
        Assert.All(GameConfiguration.best_times, t => Assert.Equal(0, t));

        shown = Setup.Run("tilt 0 0", "tap Next", "tilt 0.5 0", "wait 3", "show");

        // Finishing the last own level in the list is expected to show the Complete window instead
        // of the level title.
        Assert.Contains("CompleteTitle: Complete [open]", shown);
        Assert.DoesNotContain("Title: Level", shown);
    }

    [Fact]
    public void PauseResumeRestartHomeSoundAndMap()
    {
        Setup.Run("tap Play", "tap Level 001  6x6", "tilt 0.3 0", "wait 0.3");

        Setup.Run("tap Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain(Engine.SceneObjects, g => g.name == "Joystick" && g.activeInHierarchy);
        var stopped = Ball;
        Setup.Run("wait 1");
        // An exact Vector3 comparison: at time scale 0, a second of waiting must not move the ball
        // at all.
        Assert.Equal(stopped, Ball);

        Setup.Run("tap Resume", "wait 0.3");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Ball.x > stopped.x);
        Assert.True(Setup.Object("Joystick").activeInHierarchy);

        var music = Setup.Object("Music").GetComponent<AudioSource>();
        Setup.Run("tap Sound");
        Assert.False(music.isPlaying);
        Setup.Run("tap Sound");
        Assert.True(music.isPlaying);
        // Map is checked with activeSelf, not activeInHierarchy, so it tests the Top object's own
        // flag.
        Assert.True(Setup.Object("Top").activeSelf);
        Setup.Run("tap Map");
        Assert.DoesNotContain(Engine.SceneObjects, g => g.name == "Top" && g.activeSelf);

        // Tilt is reset before Restart, so the ball is expected to stay at its start x of 0.
        Setup.Run("tilt 0 0", "tap Pause", "tap Restart");
        Assert.Equal((1, 0f), (Engine.sceneIndex, Ball.x));

        Setup.Run("tap Pause", "tap Home");
        Assert.Equal(0, Engine.sceneIndex);
    }

    [Fact]
    public void DifficultyChoosesTheTopCamera()
    {
        Setup.Run("tap Medium", "tap Play", "tap Level 001  6x6");
        // Medium difficulty replaces the Top camera with a Medium one, which Map then hides.
        Assert.Equal((false, true), (Active("Top"), Active("Medium")));
        Setup.Run("tap Map");
        Assert.False(Active("Medium"));

        Setup.Run("tap Pause", "tap Home", "tap Hard", "tap Play", "tap Level 001  6x6");
        // On Hard neither top camera nor the Map object is active.
        Assert.Equal((false, false, false), (Active("Top"), Active("Medium"), Active("Map")));
    }

    /// <summary>
    /// Unlike Setup.Object, returns false instead of throwing when no active object has that name.
    /// </summary>
    static bool Active(string name) => Engine.SceneObjects.Any(g => g.name == name && g.activeInHierarchy);
}
