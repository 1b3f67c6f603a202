/*
 * Drives the level editor end to end through the host's text commands (tap, type, touch, release,
 * slide, show, point), then checks the static CurrentLevel arrays and lists and the tagged scene
 * objects. xUnit builds a new instance per test, so Setup.Start in the constructor runs before
 * each one, and the shared "game" collection keeps these tests from running in parallel with each
 * other. Board clicks go through At, which asks the host for the screen pixel of a world point, so
 * they follow the camera wherever it is. Levels come either from the menu's create form via Create
 * or from CurrentLevel.init and saveGame before the menu opens them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static System.FormattableString;

[Collection("game")]
public class EditorTests
{
    public EditorTests() => Setup.Start();

    /// <summary>
    /// Fills the menu's create form and presses the given button; on good input the editor opens as
    /// scene 3, as the first test asserts.
    /// </summary>
    static void Create(string name, int width, int height, string button = "Create") =>
        Setup.Run("tap Play", "type Name " + name, Invariant($"type Width {width}"), Invariant($"type Height {height}"), "tap " + button);

    /// <summary>The screen point of a world position, as the host's point command prints it.</summary>
    static string At(float x, float y, float z)
    {
        // The point command prints a parenthesised, comma-separated pair; trimming and splitting
        // turns, say, "(512.5, 300)" into "512.5 300" for a touch command.
        var p = Setup.Run(Invariant($"point {x} {y} {z}")).Trim().Trim('(', ')').Split(", ");
        return p[0] + " " + p[1];
    }

    /// <summary>
    /// A touch followed at once by a release at the same pixel acts as a tap on whatever lies under
    /// that world point.
    /// </summary>
    static void Click(float x, float y, float z) => Setup.Run("touch " + At(x, y, z), "release");
    /// <summary>
    /// ClickCell aims at the centre of cell (x, z) at height 1, ClickPiece at (x + 0.65, z + 0.65),
    /// the same point the drag tests use to grab a placed piece.
    /// </summary>
    static void ClickCell(int x, int z) => Click(x + 0.5f, 1, z + 0.5f);
    static void ClickPiece(int x, int z) => Click(x + 0.65f, 1, z + 0.65f);

    static List<GameObject> Tagged(string tag) => Engine.SceneObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToList();
    /// <summary>
    /// Keys and doors are checked by their parent's position: a key at {2, 0} must have Root("Key")
    /// at (2, 0, 0).
    /// </summary>
    static Vector3 Root(string tag, int n = 0) => Tagged(tag)[n].transform.parent.position;
    static Transform Camera => Setup.Object("Main Camera").transform;

    [Fact]
    public void EmptyLevelHasLoweredInnerWallsAndRandomOneAMaze()
    {
        Create("Mine", 4, 3);

        Assert.Equal(3, Engine.sceneIndex);
        // A new 4 x 3 level has 4 * 2 + 3 * 3 = 17 walls, every one lowered to y -0.25.
        Assert.Equal(4 * 2 + 3 * 3, Tagged("Wall").Count);
        Assert.All(Tagged("Wall"), w => Assert.Equal(-0.25f, w.transform.position.y, 3));
        Assert.Equal(4, Tagged("Ground").Count(g => g.GetComponent<BoxCollider>().size.y > 1));

        Setup.Run("tap Pause", "tap Home");
        Create("Maze", 5, 5, "Random");

        // In a 5 x 5 random maze 24 walls are lowered, and the true flags across wallY and wallX
        // must account for the rest: 40 - 24 = 16.
        Assert.Equal(24, Tagged("Wall").Count(w => w.transform.position.y < 0));
        Assert.Equal(40 - 24, CurrentLevel.wallY.Cast<bool>().Count(w => w) + CurrentLevel.wallX.Cast<bool>().Count(w => w));
    }

    [Fact]
    public void OwnLevelOpensAsSavedWithItsDepthColours()
    {
        CurrentLevel.init(4, 3, "Own");
        CurrentLevel.wallY[1, 1] = true;
        (CurrentLevel.trap, CurrentLevel.typeTrap) = (new List<int> { 1, 1 }, new List<int> { 3 });
        (CurrentLevel.round, CurrentLevel.typeRound) = (new List<int> { 2, 1 }, new List<int> { 1 });
        (CurrentLevel.key, CurrentLevel.doorX) = (new List<int> { 2, 0 }, new List<int> { 1, 0 });
        CurrentLevel.linkX = new List<List<bool>> { new List<bool> { false }, new List<bool> { true } };
        CurrentLevel.linkY = new List<List<bool>> { new List<bool> { false } };
        (CurrentLevel.player, CurrentLevel.goal) = (new Vector3(2, 0, 2), new Vector3(3, 0, 2));
        CurrentLevel.saveGame("Own");
        // Written after saveGame, so the file is on disk when Own/Edit opens the level whose plate
        // colours are checked at the end.
        File.WriteAllText(Info.path + "Own.dpt", "10*0*5*10*0*0*0*0*0*0*0*0*0*");

        Setup.Run("tap Play", "tap Own/Edit");

        // A true wallY[1, 1] shows as a wall at (1.65, 0.75, 1), the spot the wall tool clicks at
        // height 0.5 to raise it.
        Assert.Contains(Tagged("Wall"), w => w.transform.position == new Vector3(1.65f, 0.75f, 1));
        var trap = Tagged("Trap")[0].GetComponent<UnitXX>().parent.GetComponent<ID>();
        Assert.Equal((1, 1, 3, new Vector3(1, 0, 1)), (trap.x, trap.y, trap.type, trap.transform.position));
        Assert.Equal(90, trap.Yaxis.transform.eulerAngles.y, 2);
        var round = Tagged("Round")[0].GetComponent<UnitXX>().parent.GetComponent<ID>();
        Assert.Equal((2, 1, 1, false), (round.x, round.y, round.type, round.Yaxis.activeSelf));
        Assert.Equal((new Vector3(2, 0, 0), new Vector3(1, 0, 0)), (Root("Key"), Root("DoorX")));
        Assert.Equal((2f, 2f, 3f), (PlayerInit.player.transform.position.x, PlayerInit.player.transform.position.z, PlayerInit.goal.transform.position.x));
        var plates = Engine.SceneObjects.Where(g => g.name == "Plate (Clone)").ToList();
        // Twelve plates for the 4 x 3 level; Colour reads the renderer of the first child of the
        // plate at (x, 0.4, 0).
        Assert.Equal(12, plates.Count);
        Color Colour(int x) => plates.First(p => p.transform.position == new Vector3(x, 0.4f, 0)).transform.GetChild(0).GetComponent<Renderer>().material.color;
        Assert.Equal((new Color(1, 1, 1), new Color(0, 0, 1), new Color(0, 0, 0)), (Colour(0), Colour(1), Colour(2)));
    }

    [Fact]
    public void MovedTrapAndRoundKeepTheirTypesWhenSaved()
    {
        CurrentLevel.init(4, 3, "Typed");
        (CurrentLevel.trap, CurrentLevel.typeTrap) = (new List<int> { 1, 1 }, new List<int> { 3 });
        (CurrentLevel.round, CurrentLevel.typeRound) = (new List<int> { 2, 0 }, new List<int> { 2 });
        CurrentLevel.saveGame("Typed");
        // Each drag below is a touch on the piece, a touch on the target cell's centre, then a
        // release.
        Setup.Run("tap Play", "tap Typed/Edit", "tap Move", "tap Traps");

        Setup.Run("touch " + At(1.65f, 1, 1.65f), "touch " + At(2.5f, 1, 1.5f), "release", "tap Rounds");
        Setup.Run("touch " + At(2.65f, 1, 0.65f), "touch " + At(1.5f, 1, 0.5f), "release", "tap Pause", "tap Save");
        CurrentLevel.Decode("Typed");

        // Positions come first as x then y, then the types: the trap moved from (1, 1) to (2, 1)
        // keeping type 3, the round from (2, 0) to (1, 0) keeping type 2.
        Assert.Equal(new[] { 2, 1, 3 }, CurrentLevel.trap.Concat(CurrentLevel.typeTrap));
        Assert.Equal(new[] { 1, 0, 2 }, CurrentLevel.round.Concat(CurrentLevel.typeRound));
    }

    [Fact]
    public void WallToolRaisesAndLowersInnerWallsButNotOuterOnes()
    {
        Create("Mine", 4, 3);
        Setup.Run("tap Walls");

        // Clicking a lowered inner wall at height 0.5 raises it, and clicking it again higher up,
        // at 1.5, lowers it, so only wallX[1, 2] stays raised.
        Click(1.65f, 0.5f, 1);
        Assert.True(CurrentLevel.wallY[1, 1]);
        Click(2.3f, 0.5f, 1.65f);
        Assert.True(CurrentLevel.wallX[1, 2]);
        Click(1.65f, 1.5f, 1);
        Assert.False(CurrentLevel.wallY[1, 1]);
        Assert.Equal(1, Tagged("Wall").Count(w => w.transform.position.y > 0.5f));

        // A click on an outer wall at z = 0 must change nothing: the parented Ground objects stay
        // at 0.75 and one flag is still true.
        Click(2.15f, 1.5f, 0);

        Assert.All(Tagged("Ground").Where(g => g.transform.parent != null), g => Assert.Equal(0.75f, g.transform.position.y, 3));
        Assert.Equal(1, CurrentLevel.wallY.Cast<bool>().Count(w => w) + CurrentLevel.wallX.Cast<bool>().Count(w => w));
    }

    [Fact]
    public void TrapAndRoundToolsPlaceMoveAndDeleteWithTheChosenType()
    {
        Create("Mine", 4, 3);
        // TrapTurned with TrapReverse gives type 3 to the next placed trap, as RoundSingle with
        // RoundReverse does for rounds below.
        Setup.Run("tap Move", "tap Traps", "tap TrapTurned", "tap TrapReverse");

        ClickCell(1, 1);
        Assert.Equal(new[] { 1, 1, 3 }, CurrentLevel.trap.Concat(CurrentLevel.typeTrap));
        Setup.Run("touch " + At(1.65f, 1, 1.65f), "touch " + At(2.5f, 1, 1.5f), "release");
        Assert.Equal(new[] { 2, 1, 3 }, CurrentLevel.trap.Concat(CurrentLevel.typeTrap));
        Setup.Run("tap TrapDelete");
        ClickPiece(2, 1);
        Assert.Empty(CurrentLevel.trap);
        Assert.Empty(Tagged("Trap"));

        Setup.Run("tap Rounds", "tap RoundSingle", "tap RoundReverse");
        ClickCell(1, 0);
        Assert.Equal(new[] { 1, 0, 3 }, CurrentLevel.round.Concat(CurrentLevel.typeRound));
        Assert.False(Tagged("Round")[0].GetComponent<UnitXX>().parent.GetComponent<ID>().Yaxis.activeSelf);
        // Choosing RoundDelete removes nothing by itself; the moved round stays at (2, 0) until it
        // is clicked.
        Setup.Run("touch " + At(1.65f, 1, 0.65f), "touch " + At(2.5f, 1, 0.5f), "release", "tap RoundDelete");
        Assert.Equal(new[] { 2, 0 }, CurrentLevel.round);
        ClickPiece(2, 0);
        Assert.Empty(CurrentLevel.round);
    }

    [Fact]
    public void PieceToolMovesPlayerAndGoalPlacesAndLinksKeysAndDoorsAndDeletes()
    {
        Create("Mine", 4, 3);
        Setup.Run("tap Move", "tap Pieces", "tap Player");
        ClickCell(2, 1);
        Setup.Run("tap Goal");
        ClickCell(3, 2);
        Setup.Run("tap Key");
        ClickCell(1, 0);
        ClickCell(3, 1);
        Setup.Run("tap DoorX");
        ClickCell(2, 0);
        // These clicks on the door and keys set up the links; picking the key at (1, 0) again must
        // leave the door highlighted.
        ClickPiece(2, 0);
        ClickPiece(1, 0);
        ClickPiece(1, 0);
        ClickPiece(1, 0);
        ClickPiece(3, 1);
        Setup.Run("tap Key");
        ClickPiece(1, 0);

        Assert.True(Tagged("DoorX")[0].transform.parent.GetComponent<KeyId>().highlight.activeSelf);

        Setup.Run("tap Delete");
        ClickPiece(1, 0);
        Setup.Run("tap Pause", "tap Save");

        Assert.Equal((new Vector3(2, 0, 1), new Vector3(3, 0, 2)), (CurrentLevel.player, CurrentLevel.goal));
        Assert.Equal(new[] { 3, 1 }, CurrentLevel.key);
        Assert.Equal(new[] { 2, 0 }, CurrentLevel.doorX);
        Assert.Equal(new[] { true }, CurrentLevel.linkX[1]);

        // The Delete tool is still chosen after Resume, so clicking the door removes it.
        Setup.Run("tap Resume");
        ClickPiece(2, 0);
        Setup.Run("tap Pause", "tap Save");
        Assert.Empty(CurrentLevel.doorX);
    }

    [Fact]
    public void DeletingADoorOrKeyKeepsTheHeldOneOrLetsItGo()
    {
        Create("Mine", 4, 3);
        Setup.Run("tap Move", "tap Pieces", "tap Key");
        ClickCell(1, 0);
        Setup.Run("tap DoorX");
        ClickCell(2, 0);
        ClickCell(3, 0);
        ClickPiece(3, 0);
        Setup.Run("tap Delete");
        ClickPiece(2, 0);
        Setup.Run("tap Player");
        ClickPiece(1, 0);
        Setup.Run("tap Pause", "tap Save", "tap Resume");

        Assert.Equal(new[] { true }, CurrentLevel.linkX[1]);

        Setup.Run("tap Delete");
        ClickPiece(3, 0);
        Setup.Run("tap Player");
        Assert.DoesNotContain("Exception", Setup.Run("touch " + At(1.65f, 1, 0.65f), "release"));

        Setup.Run("tap DoorX");
        ClickCell(3, 0);
        Setup.Run("tap Key");
        ClickCell(1, 2);
        ClickPiece(1, 0);
        Setup.Run("tap Delete");
        ClickPiece(1, 0);
        Setup.Run("tap Player");
        ClickPiece(3, 0);
        Setup.Run("tap Pause", "tap Save");

        Assert.Equal(new[] { 1, 2 }, CurrentLevel.key);
        Assert.Equal(new[] { false }, CurrentLevel.linkX[1]);
    }

    [Fact]
    public void CameraPansZoomsAndPanelsFollowTheToolButtonsAndCornersAreNotTheBoard()
    {
        Create("Mine", 4, 3);
        Assert.Equal(new Vector3(2, 6, 1), Camera.position);

        Setup.Run("touch 960 540", "touch 1060 560", "release");
        // Dragging 100 pixels right and 20 up moves the camera by -10 in x and -2 in z; at
        // Sensitivity 50 the same 100-pixel drag moves x by only -5, to -13.
        Assert.Equal(new Vector3(-8, 6, -1), Camera.position);
        Setup.Run("slide Sensitivity 50", "touch 960 540", "touch 1060 540", "release");
        Assert.Equal(-13, Camera.position.x, 3);
        Setup.Run("slide ZoomLevel 10");
        // Zooming also resets the pan: x goes from -13 back to 2.
        Assert.Equal(new Vector3(2, 10, 1), Camera.position);

        Setup.Run("slide ZoomLevel 6");
        float[] Screen() => At(1.65f, 0.5f, 1).Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        // Screen pixels the wall point moves per dragged pixel: 0.05 world units per drag pixel
        // times 1080 / (2 * 5.5 * tan 30°) pixels per world unit for a 1080-pixel-high view with a
        // 60-degree field of view, 5.5 being the camera height of 6 less the point's 0.5; about
        // 8.5.
        float pixelsPerPan = 0.05f * 1080 / (2 * 5.5f * Mathf.Sin(Mathf.PI / 6) / Mathf.Cos(Mathf.PI / 6));
        var wall = Screen();
        // The drag starts at the screen centre and is sized so the wall point lands on pixel (100,
        // 100), checked to the nearest pixel next.
        Setup.Run("touch 960 540", Invariant($"touch {960 + (100 - wall[0]) / pixelsPerPan} {540 + (100 - wall[1]) / pixelsPerPan}"), "release");
        Assert.All(Screen(), v => Assert.Equal(100, v, 0));
        // A tap at that corner pixel, right over the wall, must not raise it.
        Setup.Run("tap Move", "tap Walls", "touch 100 100", "release");

        Assert.False(CurrentLevel.wallY[1, 1]);

        Setup.Run("tap Traps");
        // Of the five panels only the chosen tool's may be active; Pieces then hides PanelTrap and
        // shows PanelPlayer.
        Assert.Equal(new[] { "PanelTrap" }, new[] { "PanelMove", "PanelZoom", "PanelRound", "PanelTrap", "PanelPlayer" }.Where(p => Engine.SceneObjects.Any(g => g.name == p && g.activeSelf)));
        Setup.Run("tap Pieces");
        Assert.Equal((false, true), (Engine.SceneObjects.First(g => g.name == "PanelTrap").activeSelf, Setup.Object("PanelPlayer").activeSelf));
    }

    [Fact]
    public void SaveWritesTheEditedLevelSaveAsChecksTheNameAndTheFilePlaysAndEditsAgain()
    {
        CurrentLevel.init(4, 3, "Old");
        CurrentLevel.saveGame("Old");
        Create("Mine", 4, 3);
        Setup.Run("tap Walls");
        Click(1.65f, 0.5f, 1);
        Setup.Run("tap Move", "tap Pieces", "tap Key");
        ClickCell(1, 0);

        var shown = Setup.Run("tap Pause", "tap Save", "show");

        Assert.Contains("ToastText: Level Saved Successful [open]", shown);
        CurrentLevel.Decode("Mine");
        Assert.True(CurrentLevel.wallY[1, 1]);
        Assert.Equal(new[] { 1, 0 }, CurrentLevel.key);

        CurrentLevel.is_saved = false;
        Setup.Run("tap Pause", "tap Save");
        Assert.Contains("ToastText: Please Enter a name", Setup.Run("tap SaveAs", "show"));
        Assert.Contains("ToastText: This name already exist", Setup.Run("type SaveName Old", "tap SaveAs", "show"));
        // Only Old and Mine are on disk, so neither rejected name wrote a file.
        Assert.Equal(2, Directory.GetFiles(Info.path).Length);
        Setup.Run("type SaveName Copy", "tap SaveAs");
        Assert.True(File.Exists(Info.path + "Copy.maze"));
        Assert.False(Setup.Object("PauseMenu").transform.GetChild(0).gameObject.activeSelf);

        shown = Setup.Run("tap Home", "tap Play", "tap Mine", "show");
        // Tapping the level's name plays it in scene 1, where the key is at (1, 0, 0); Mine/Edit
        // opens it as saved in the editor, scene 3.
        Assert.Equal(1, Engine.sceneIndex);
        Assert.Contains("Key KeyCollider at (1.00, 0.00, 0.00)", shown);

        Setup.Run("tap Pause", "tap Home", "tap Play", "tap Mine/Edit");
        Assert.Equal(3, Engine.sceneIndex);
        Assert.Contains(Tagged("Wall"), w => w.transform.position == new Vector3(1.65f, 0.75f, 1));
        Assert.Equal(new Vector3(1, 0, 0), Root("Key"));
    }
}
