/*
 * Tests the main menu through the same host commands: settings sliders and toggles, theme
 * unlocking through the stubbed ad, the level lists, the create form, quitting, and the menu
 * scene's meshes and camera. Setup.Run drives the game in this process, while Setup.RunProcess
 * runs it as a separate process and returns its output and exit code, which is how persistence and
 * quitting are checked.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class MenuTests
{
    public MenuTests() => Setup.Start();

    [Fact]
    public void SettingsChangeWithTheirControlsAndSurviveANewRun()
    {
        // Rotation, Audio and CameraSense are stored scaled down (50 → 0.5, 7 → 0.7, 80 → 0.8);
        // the accelerations and TouchSense are stored as given.
        var shown = Setup.Run("slide AccelerationX 40", "slide AccelerationY 35", "slide Rotation 50", "slide Audio 7",
            "slide TouchSense 20", "slide CameraSense 80", "tap Gravity", "tilt 0.3 -0.2", "tap Calibrate", "tap Hard", "show");
        Assert.Equal((40f, 35f, 0.5f, 0.7f, 20f, 0.8f, false), (GameConfiguration.accelerationX, GameConfiguration.accelerationY,
            GameConfiguration.rotation, GameConfiguration.audio_level, GameConfiguration.touch_sense, GameConfiguration.camera_sense,
            GameConfiguration.gravity));
        // Calibrate stores the current tilt of 0.3 and -0.2, and Hard sets level 2; Medium then
        // Easy must bring it back to 0.
        Assert.Equal((0.3f, -0.2f, 2), (GameConfiguration.calibrateX, GameConfiguration.calibrateY, GameConfiguration.hard_level));
        Assert.Contains("RotationValue: 50", shown);
        Assert.Contains("ToastText: Rotation Calibreted [open]", shown);
        Setup.Run("tap Medium", "tap Easy");
        Assert.Equal(0, GameConfiguration.hard_level);

        Setup.Run("tap Save");
        // After Save, a separate run must show the same slider labels, so the values were written
        // and read back.
        var (output, _) = Setup.RunProcess("show");

        foreach (var label in new[] { "AccelerationXValue: 40", "AccelerationYValue: 35", "RotationValue: 50", "AudioValue: 7",
            "TouchSenseValue: 20", "CameraSenseValue: 80" })
            Assert.Contains(label, output);
    }

    [Fact]
    public void UnlockedThemeIsSelectedAndALockedOneStaysLockedWhenTheAdFails()
    {
        var shown = Setup.Run("tap Themes", "tap Theme 0", "show");
        Assert.Contains("selected: Theme 0", shown);

        shown = Setup.Run("tap Theme 3", "show");

        // The stubbed ad answers Failed unless a test sets the next answer, so a locked theme
        // shows the failure toast and stays locked and unselected.
        Assert.Contains("ToastText: Sorry, failed to load Ads [open]", shown);
        Assert.Contains("Label: Theme 3 (locked)", shown);
        Assert.False(GameConfiguration.material_mask[3]);
        Assert.Equal(0, GameConfiguration.currentMaterial);
    }

    [Fact]
    public void FinishedAdUnlocksTheThemeButDoesNotSelectIt()
    {
        Setup.Run("tap Themes");
        // This answer is used by the next Show only; later calls fall back to Failed.
        Advertisement.nextAnswer = ShowResult.Finished;

        var shown = Setup.Run("tap Theme 3", "show");

        Assert.DoesNotContain("Label: Theme 3 (locked)", shown);
        Assert.Equal(0, GameConfiguration.currentMaterial);
    }

    [Fact]
    public void LevelListsShowStagesWithLocksAndBestTimesAndOwnLevels()
    {
        // A best time of 125 seconds must show as 2 : 05.
        GameConfiguration.best_times[0] = 125;
        GameConfiguration.Export();
        CurrentLevel.init(6, 6, "Mine");
        CurrentLevel.saveGame("Mine");
        CurrentLevel.saveGame("Other");

        var shown = Setup.Run("tap Play", "show");

        var rows = Setup.Object("BuildLevels").transform.GetChild(0);
        Assert.Equal(Levels.LEVELS_NAMES.Length, rows.childCount);
        Assert.Contains("Label: Level 001  6x6\n", shown);
        Assert.Contains("BestTime: 2 : 05", shown);
        Assert.Contains("Label: Level 275  60x60 (locked)", shown);
        Assert.Equal(new[] { "Mine", "Other" }, Levels.custom_level_names.OrderBy(n => n));
        Assert.Equal(2, Setup.Object("YourLevels").transform.GetChild(0).childCount);

        shown = Setup.Run("tap Level 002  6x6", "show");

        // Tapping a locked level keeps the menu in scene 2 and asks for an ad, which fails.
        Assert.Equal(2, Engine.sceneIndex);
        Assert.Contains("ToastText: Sorry, failed to load Ads [open]", shown);
        Assert.Contains("Label: Level 002  6x6 (locked)", shown);
    }

    [Fact]
    public void CreateFormRejectsBadInputAndOpensTheEditorOnGoodInput()
    {
        CurrentLevel.init(6, 6, "Mine");
        CurrentLevel.saveGame("Mine");
        Setup.Run("tap Play", "type Width 7", "type Height 5");

        // The name is checked first, then whether it is taken (for the Random button too), then
        // the numbers; the menu stays in scene 2 until all pass.
        Assert.Contains("ToastText: Please Enter name", Setup.Run("tap Create", "show"));
        Assert.Contains("ToastText: This Name already exist", Setup.Run("type Name Mine", "tap Random", "show"));
        Assert.Contains("ToastText: Please enter data correctly", Setup.Run("type Name New", "type Width seven", "tap Create", "show"));
        Assert.Equal(2, Engine.sceneIndex);

        Setup.Run("type Width 7", "tap Create");

        Assert.Equal((3, 3, 7, 5, "New", false), (Engine.sceneIndex, GameConfiguration.NEXT_SCENE, CurrentLevel.X, CurrentLevel.Y, CurrentLevel.save_name, Editor.random));
    }

    [Fact]
    public void QuitEndsTheProcessThroughTheFade()
    {
        var (output, exitCode) = Setup.RunProcess("tap Quit", "show");

        Assert.DoesNotContain("scene 0", output);
        // The process must end with a non-zero code, and its output must not mention scene 0.
        Assert.NotEqual(0, exitCode);
    }

    [Fact]
    public void MenuMeshesAreBuiltOnAwake()
    {
        var grid = Setup.Object("Grid").GetComponent<MeshFilter>().mesh;
        var cube = Setup.Object("RCube").GetComponent<MeshFilter>().mesh;

        // An 11 x 6 vertex lattice with two triangles, six indices, for each of its 10 x 5 cells,
        // and one normal per vertex.
        Assert.Equal(11 * 6, grid.vertices.Length);
        Assert.Equal(10 * 5 * 6, grid.triangles.Length);
        Assert.Equal(grid.vertices.Length, grid.normals.Length);
        // Each triangle gives three directed edges, wrapping the last back to the first: indices
        // 0, 1, 2 give 0→1, 1→2 and 2→0.
        var edges = cube.triangles.Select((v, i) => (from: v, to: cube.triangles[i % 3 == 2 ? i - 2 : i + 1])).ToList();
        Assert.Equal(cube.vertices.Length, cube.triangles.Distinct().Count());
        // Every vertex is used and each edge has exactly one reversed partner, so the cube's
        // surface is closed and consistently wound.
        Assert.All(edges, e => Assert.Single(edges, (e.to, e.from)));
        Assert.All(cube.vertices, v => Assert.InRange((v - new Vector3(2, 2, 2)).magnitude, 2, 1.5f * Mathf.Sqrt(3) + 0.5f + 1e-4f));
    }

    [Fact]
    public void MenuCameraCirclesTheCentreAtItsStartingDistance()
    {
        var camera = Setup.Object("Main Camera").transform;
        Setup.Run("wait 3");

        var offset = camera.position - new Vector3(17, 12, 17);
        // After three seconds the camera must still be 17√2 from (17, 12, 17), to three decimal
        // places.
        Assert.Equal(17 * Mathf.Sqrt(2), offset.magnitude, 3);
    }
}
