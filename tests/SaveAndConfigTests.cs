/*
 * Checks what the game writes to disk and reads back: a player level round trip through save and
 * Decode, loading a built-in stage from the Resources folder, and settings, unlocks and best times
 * through Export and Import, including an unreadable config. The constructor only empties the data
 * folder and does not reset statics or boot the host. Each fact therefore calls init first and
 * sets every value it later asserts.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("game")]
public class SaveAndConfigTests
{
    /// <summary>
    /// Statics left over from earlier tests in the shared collection survive this, which is why
    /// each test calls init before it relies on any value.
    /// </summary>
    public SaveAndConfigTests() => Setup.CleanData();

    [Fact]
    public void SavedLevelDecodesToTheSameLevel()
    {
        // The level is 3 cells by 2; every field below is filled so that the round trip covers
        // every list.
        CurrentLevel.init(3, 2, "Mine");
        CurrentLevel.wallX[1, 2] = true;
        CurrentLevel.wallY[0, 1] = true;
        CurrentLevel.key = new List<int> { 1, 1, 2, 0 };
        CurrentLevel.doorX = new List<int> { 2, 1 };
        CurrentLevel.doorY = new List<int> { 0, 1 };
        CurrentLevel.linkX = new List<List<bool>> { new List<bool> { false, false }, new List<bool> { false, true } };
        CurrentLevel.linkY = new List<List<bool>> { new List<bool> { false, false }, new List<bool> { true, true } };
        CurrentLevel.trap = new List<int> { 1, 0 };
        // One trap type for the single trap pair, and two round types for the two round pairs.
        CurrentLevel.typeTrap = new List<int> { 3 };
        CurrentLevel.round = new List<int> { 0, 1, 2, 1 };
        CurrentLevel.typeRound = new List<int> { 1, 2 };
        CurrentLevel.player = new Vector3(2, 0, 1);
        CurrentLevel.goal = new Vector3(1, 0, 0);
        CurrentLevel.saveGame("Mine");

        // Re-initialising to an empty level means that only Decode can bring the values below
        // back.
        CurrentLevel.init(0, 0, "Other");
        CurrentLevel.Decode("Mine");

        Assert.Equal((3, 2), (CurrentLevel.X, CurrentLevel.Y));
        Assert.True(CurrentLevel.wallX[1, 2]);
        Assert.True(CurrentLevel.wallY[0, 1]);
        // Exactly the two walls set above, so decoding raises no extra walls.
        Assert.Equal(2, Count(CurrentLevel.wallX) + Count(CurrentLevel.wallY));
        Assert.Equal(new[] { 1, 1, 2, 0 }, CurrentLevel.key);
        Assert.Equal(new[] { 2, 1 }, CurrentLevel.doorX);
        Assert.Equal(new[] { 0, 1 }, CurrentLevel.doorY);
        Assert.Equal(new[] { false, true }, CurrentLevel.linkX[1]);
        Assert.Equal(new[] { true, true }, CurrentLevel.linkY[1]);
        Assert.Equal(new[] { 1, 0 }, CurrentLevel.trap);
        Assert.Equal(new[] { 3 }, CurrentLevel.typeTrap);
        Assert.Equal(new[] { 0, 1, 2, 1 }, CurrentLevel.round);
        Assert.Equal(new[] { 1, 2 }, CurrentLevel.typeRound);
        // Only the x and z components are compared; y is not checked.
        Assert.Equal((2f, 1f, 1f, 0f), (CurrentLevel.player.x, CurrentLevel.player.z, CurrentLevel.goal.x, CurrentLevel.goal.z));

        string elsewhere = Application.persistentDataPath + "/Elsewhere/";
        // Write with an explicit folder must put Copy.maze in that folder and not in Info.path.
        CurrentLevel.Write("Copy", CurrentLevel.getEncodedString(), elsewhere);
        Assert.True(File.Exists(elsewhere + "Copy.maze"));
        Assert.False(File.Exists(Info.path + "Copy.maze"));
    }

    static int Count(bool[,] walls)
    {
        int n = 0;
        // foreach over a two-dimensional array visits every element.
        foreach (bool w in walls) if (w) n++;
        return n;
    }

    [Fact]
    public void BuiltInStageLoadsOnlyWhenItsNameMarkersMatch()
    {
        CurrentLevel.init(4, 3, "Stage");
        CurrentLevel.wallX[2, 1] = true;
        CurrentLevel.goal = new Vector3(3, 0, 2);
        // Points Resources at the test data folder, so DecodeBuild reads the two files written
        // here.
        Resources.folder = Setup.Data;
        File.WriteAllText(Path.Combine(Resources.folder, "Stage.txt"), CurrentLevel.getEncodedStringPro("Stage"));
        // Same content as Stage.txt, stored under a different file name.
        File.WriteAllText(Path.Combine(Resources.folder, "Renamed.txt"), CurrentLevel.getEncodedStringPro("Stage"));

        CurrentLevel.init(0, 0, "Stage");
        CurrentLevel.DecodeBuild("Stage");
        Assert.Equal((4, 3, 3f), (CurrentLevel.X, CurrentLevel.Y, CurrentLevel.goal.x));
        Assert.True(CurrentLevel.wallX[2, 1]);

        CurrentLevel.init(0, 0, "Renamed");
        CurrentLevel.DecodeBuild("Renamed");
        // The content was encoded for Stage, so loading it as Renamed is expected to leave the
        // zeroed level from init unchanged.
        Assert.Equal((0, 0), (CurrentLevel.X, CurrentLevel.Y));
    }

    [Fact]
    public void SettingsProgressAndBestTimesSurviveExportAndImport()
    {
        GameConfiguration.init();
        GameConfiguration.accelerationX = 31;
        GameConfiguration.rotation = 0.5f;
        GameConfiguration.gravity = false;
        GameConfiguration.camera_sense = 0.75f;
        GameConfiguration.currentMaterial = 2;
        GameConfiguration.level_mask[3] = true;
        GameConfiguration.material_mask[2] = true;
        GameConfiguration.best_times[1] = 42;
        GameConfiguration.Export();

        GameConfiguration.accelerationX = 1;
        GameConfiguration.gravity = true;
        // Shrinking the mask to length 1 proves that Import replaces the array; reading
        // level_mask[3] would otherwise throw IndexOutOfRangeException.
        GameConfiguration.level_mask = new bool[1];
        GameConfiguration.Import();

        Assert.Equal((31f, 0.5f, false, 0.75f, 2), (GameConfiguration.accelerationX, GameConfiguration.rotation,
            GameConfiguration.gravity, GameConfiguration.camera_sense, GameConfiguration.currentMaterial));
        Assert.True(GameConfiguration.level_mask[3]);
        // Only the entries that were set come back; neighbouring unlocks stay closed.
        Assert.False(GameConfiguration.level_mask[2]);
        Assert.True(GameConfiguration.material_mask[2]);
        Assert.Equal(42, GameConfiguration.best_times[1]);
    }

    [Fact]
    public void UnreadableConfigResetsToDefaults()
    {
        GameConfiguration.init();
        GameConfiguration.level_mask[4] = true;
        GameConfiguration.material_mask[5] = true;
        // Overwrites the config file with text that cannot be parsed.
        File.WriteAllText(Info.setting_path + "config", "not a config");

        GameConfiguration.Import();

        // Only index 0 is expected to stay open in both masks, so the unlocks set at 4 and 5
        // before Import are dropped.
        Assert.Equal(new[] { 0 }, Opened(GameConfiguration.level_mask));
        Assert.Equal(new[] { 0 }, Opened(GameConfiguration.material_mask));
    }

    /// <summary>
    /// Returns the indices of true entries; for example, { true, false, true } gives { 0, 2 }.
    /// </summary>
    static int[] Opened(bool[] mask) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(System.Linq.Enumerable.Range(0, mask.Length), i => mask[i]));
}
