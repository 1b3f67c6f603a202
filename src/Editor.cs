/*
 * Builds a maze scene in Unity from the shared CurrentLevel data. Start can first fill
 * CurrentLevel's wall grids with a random maze. It then runs two coroutines side by side: one
 * places the floor, the outer walls, the interior walls and the hazards, and the other tints a
 * grid of plates from a depth file. Interior walls are spawned cell by cell with short waits, so
 * the maze appears gradually. The random generator is a depth-first backtracker over a grid padded
 * with a visited border, and it works through the shared cells, stack and position fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Editor : MonoBehaviour
{

    public GameObject PLATE;
    // Prefabs
    public GameObject UnitX;
    public GameObject plane;
    public GameObject trap;
    public GameObject round;

    // all Instance
    private GameObject UnitY;
    /// <summary>
    /// These hold only the most recently spawned wall; each new spawn overwrites them.
    /// </summary>
    private GameObject unitX;
    private GameObject unitY;
    private GameObject trapIns;
    private GameObject roundIns;
    private GameObject planeInstance;

    private List<GameObject> kies;
    private List<GameObject> doors;

    /// <summary>
    /// When true, Start generates a new maze before building; LevelButton.OnClick sets it to false.
    /// </summary>
    public static bool random;

    /// <summary>
    /// Mutable integer cell used by the maze generator; because its fields change in place, code
    /// that must keep a position creates a new Vec2 rather than sharing one.
    /// </summary>
    private class Vec2
    {
        public int x, y;
        public Vec2()
        {
            x = 0;
            y = 0;
        }
        public Vec2(int X, int Y)
        {
            x = X;
            y = Y;
        }
    }


    void Start()
    {

        // BuildRandom runs synchronously and overwrites CurrentLevel's interior walls, so it must
        // finish before BuildWall starts reading them.
        if (random)
        {
            BuildRandom(CurrentLevel.X, CurrentLevel.Y);
        }

        // The two coroutines interleave frame by frame; they touch different fields, so neither
        // depends on the other.
        StartCoroutine(BuildWall(CurrentLevel.X, CurrentLevel.Y));
        StartCoroutine(BuildDepthMap(CurrentLevel.X, CurrentLevel.Y));

    }

    /// <summary>
    /// x is the number of columns and z the number of rows; the maze spans world X 0..x and Z 0..z,
    /// one unit per cell.
    /// </summary>
    IEnumerator BuildWall(int x, int z)
    {
        kies = new List<GameObject>();

        WaitForSeconds wait = new WaitForSeconds(0.005f);

        planeInstance = Instantiate(plane);
        // A Unity plane mesh is 10 units wide, so dividing by 10 makes it cover x by z units plus
        // 0.3; e.g. x=8 gives scale 0.83, that is 8.3 units, centred at 4.15.
        planeInstance.transform.localScale = new Vector3((float)x / 10 + 0.03f, 1, (float)z / 10 + 0.03f);
        planeInstance.transform.position = new Vector3((float)x / 2 + 0.15f, 0.2f, (float)z / 2 + 0.15f);

        unitX = Instantiate(UnitX);
        unitX.transform.position = new Vector3(0, 0, 0);
        // The /1.3 factor converts the wanted length, x + 0.3 here, into a scale for the prefab;
        // the same divisor is used for every scaled wall.
        unitX.transform.localScale = new Vector3((x + 0.3f) / 1.3f, 1, 1);
        // Tagging every child as Ground marks the four border walls; interior walls keep the
        // prefab's own tags.
        foreach (Transform child in unitX.transform)
        {
            child.gameObject.tag = "Ground";
        }
        unitX = Instantiate(UnitX);
        unitX.transform.position = new Vector3(0, 0, z);
        unitX.transform.localScale = new Vector3((x + 0.2f) / 1.3f, 1, 1);
        foreach (Transform child in unitX.transform)
        {
            child.gameObject.tag = "Ground";
        }



        // UnitY is a template copied from the UnitX prefab and turned -90 degrees about the
        // vertical axis, so its clones run along Z; it stays visible until it is deactivated at
        // the end of this method.
        UnitY = Instantiate(UnitX);
        UnitY.transform.position = new Vector3(0.3f, 0, 0.3f);
        UnitY.transform.Rotate(0, -90, 0);
        unitY = Instantiate(UnitY);
        unitY.transform.position = new Vector3(0.3f, 0, 0.3f);
        unitY.transform.localScale = new Vector3(z / 1.3f, 1, 1);
        foreach (Transform child in unitY.transform)
        {
            child.gameObject.tag = "Ground";
        }
        unitY = Instantiate(UnitY);
        unitY.transform.position = new Vector3(x + .3f, 0, 0.3f);
        unitY.transform.localScale = new Vector3(z / 1.3f, 1, 1);
        foreach (Transform child in unitY.transform)
        {
            child.gameObject.tag = "Ground";
        }


        // Each cell (i,j) owns the wall on its low-Z edge, skipped for j=0 where the border
        // stands, and the wall on its low-X edge, skipped for i=0.
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < z; j++)
            {
                if (j > 0)
                {
                    // wallY is indexed [column, row]; an open edge still gets a wall, but sunk one
                    // unit below, so every interior edge has an object.
                    if (CurrentLevel.wallY[i, j]) // ver 
                    {
                        unitX = Instantiate(UnitX);
                        unitX.transform.position = new Vector3(i, 0, j);
                    }

                    else
                    {
                        unitX = Instantiate(UnitX);
                        unitX.transform.position = new Vector3(i, -1, j);
                    }
                }
                if (i > 0)
                {
                    // wallX is indexed [row, column], the reverse of wallY.
                    if (CurrentLevel.wallX[j, i]) // hor
                    {
                        unitY = Instantiate(UnitY);
                        unitY.transform.position = new Vector3(i + 0.3f, 0, j);
                    }
                    else
                    {
                        unitY = Instantiate(UnitY);
                        unitY.transform.position = new Vector3(i + 0.3f, -1, j);
                    }
                }
                // Yielding after every cell spreads the spawning over frames, at least 0.005 s per
                // cell; e.g. a 10x10 maze takes at least 0.5 s.
                yield return wait;
            }
        }


        // create hazard
        for (int i = 0; i < CurrentLevel.trap.Count; i += 2)
        {
            // CurrentLevel.trap is a flat list of x, y pairs, so pair k sits at indices 2k and
            // 2k+1, and its type sits at typeTrap[k].
            trapIns = Instantiate(trap);
            trapIns.transform.position = new Vector3(CurrentLevel.trap[i], 0, CurrentLevel.trap[i + 1]);
            ID script = trapIns.GetComponent<ID>();
            script.x = CurrentLevel.trap[i];
            script.y = CurrentLevel.trap[i + 1];
            script.type = CurrentLevel.typeTrap[i / 2];
            // The type works as two flags: 1 turns the Yaxis part by 90 degrees, 2 reverses the
            // spin speed, and 3 does both; any other value leaves the prefab unchanged.
            switch (CurrentLevel.typeTrap[i / 2])
            {
                case 0:
                    break;
                case 1:
                    trapIns.GetComponent<ID>().rotate();
                    break;
                case 2:
                    trapIns.GetComponent<ID>().negetiveRotationTrap();
                    break;
                case 3:
                    trapIns.GetComponent<ID>().rotate();
                    trapIns.GetComponent<ID>().negetiveRotationTrap();
                    break;
            }
        }

        for (int i = 0; i < CurrentLevel.round.Count; i += 2)
        {
            roundIns = Instantiate(round);
            // Rounds use the same flat x, y pair layout, with their types in typeRound.
            roundIns.transform.position = new Vector3(CurrentLevel.round[i], 0, CurrentLevel.round[i + 1]);
            ID script = roundIns.GetComponent<ID>();
            script.x = CurrentLevel.round[i];
            script.y = CurrentLevel.round[i + 1];
            script.type = CurrentLevel.typeRound[i / 2];
            // The same two flags apply: 1 hides the Yaxis part through makeSingle, and 2 sets the
            // round's value to -30.
            switch (CurrentLevel.typeRound[i / 2])
            {
                case 0:
                    break;
                case 1:
                    roundIns.GetComponent<ID>().makeSingle();
                    break;
                case 2:
                    roundIns.GetComponent<ID>().negetiveRotationRound();
                    break;
                case 3:
                    roundIns.GetComponent<ID>().makeSingle();
                    roundIns.GetComponent<ID>().negetiveRotationRound();
                    break;
            }
        }

        // This must come last, because Instantiate copies the active state, so doing it earlier
        // would spawn hidden Y walls; it also stops the template from showing at the corner.
        UnitY.SetActive(false);
    }


    /// <summary>
    /// Tints one plate per cell from the .dpt depth data; if read() finds no file, no plates are
    /// spawned.
    /// </summary>
    IEnumerator BuildDepthMap(int x, int y)
    {
        WaitForSeconds wait = new WaitForSeconds(0.01f);
        if (read())//load
        {
            // Depth maps to colour in two halves of 0..max_depth. In the lower half, red and green
            // fall from 1 to 0, going from white to pure blue; above half, blue falls toward 0 and
            // reaches black at max_depth. Example with max_depth=10: depth 2 gives (0.6,0.6,1),
            // depth 5 gives (0,0,1), and depth 8 gives (0,0,0.4).
            float mulplyer = 2f / max_depth;
            for (int i = 0; i < y; i++)
            {
                for (int j = 0; j < x; j++)
                {
                    GameObject plate = Instantiate(PLATE);
                    // Row i of depth_map is world Z and column j is world X; the height of 0.4
                    // puts plates above the floor plane at 0.2.
                    plate.transform.position = new Vector3(j, 0.4f, i);
                    Color color;
                    if (depth_map[i, j] > max_depth / 2)
                    {
                        float floor = (max_depth - depth_map[i, j]) * mulplyer;
                        color = new Color(0, 0, floor);
                    }
                    else
                    {
                        float floor = 1 - depth_map[i, j] * mulplyer;
                        color = new Color(floor, floor, 1);
                    }

                    // Reading Renderer.material gives this renderer its own material instance, so
                    // each plate keeps its own colour.
                    plate.transform.GetChild(0).gameObject.GetComponent<Renderer>().material.color = color;


                    yield return wait;
                }
            }
        }

    }

    /// <summary>
    /// read() fills this as [row, column], sized from CurrentLevel's Y and X.
    /// </summary>
    private int[,] depth_map;
    private int max_depth;

    /// <summary>
    /// Loads Info.path + save_name + ".dpt" into depth_map and max_depth and returns true; if the
    /// file is absent it returns false and depth_map stays freshly allocated. The file holds
    /// decimal fields, each ended by '*': max_depth first, then height*width depths row by row. For
    /// a 2x2 level, "4*0*1*2*3*" gives max_depth 4 and rows (0,1) and (2,3). Too few fields, or a
    /// field that is not a number, makes the list indexer or int.Parse throw.
    /// </summary>
    public bool read()
    {
        int width = CurrentLevel.X;
        int height = CurrentLevel.Y;
        depth_map = new int[height, width];
        if (System.IO.File.Exists(Info.path + CurrentLevel.save_name + ".dpt"))
        {
            var file = System.IO.File.Open(Info.path + CurrentLevel.save_name + ".dpt", System.IO.FileMode.OpenOrCreate);
            int temp;
            string line = string.Empty;
            // Reading stops at end of file (-1) or at a zero byte; each byte becomes one char.
            while ((temp = file.ReadByte()) > 0)
            {
                line += (char)temp;
            }
            file.Close();

            List<string> text = new List<string>();
            string str = string.Empty;
            // A field is kept only once its '*' has been read, so any text after the last '*' is
            // dropped.
            foreach (char c in line)
            {
                if (c == '*')
                {
                    text.Add(str);
                    str = string.Empty;
                }
                else
                {
                    str += c;
                }
            }

            max_depth = int.Parse(text[0]);

            int index = 1;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    depth_map[i, j] = int.Parse(text[index]);
                    index++;
                }
            }
            return true;

        }
        return false;
    }

    /// <summary>
    /// Visited flags on a grid padded by one cell on each side; the border is marked visited in
    /// advance, so neighbour checks in getNext never step outside it.
    /// </summary>
    private Boolean[,] cells;
    /// <summary>
    /// Holds the cells on the current depth-first path, for backtracking at dead ends.
    /// </summary>
    private Stack<Vec2> stack;
    private Vec2 position;

    /// <summary>
    /// getNext stores these values as candidates, and its switch matches the same numbers: 0 east,
    /// 1 west, 2 north, 3 south.
    /// </summary>
    public static int WEAST = 1, NORTH = 2, SOUTH = 3, EAST = 0;

    /// <summary>
    /// The generator's own wall grids, laid out as BuildWall reads them: wallX is [row, column] and
    /// wallY is [column, row].
    /// </summary>
    private Boolean[,] wallX;
    private Boolean[,] wallY;


    /// <summary>
    /// Generates a random x-by-y maze and writes its interior walls into CurrentLevel.wallX and
    /// wallY, which must already be allocated with at least [y, x] and [x, y] entries. It also
    /// spawns a floor plane and border walls of its own.
    /// </summary>
    public void BuildRandom(int x, int y)
    {
        kies = new List<GameObject>();

        planeInstance = Instantiate(plane);
        planeInstance.transform.localScale = new Vector3((float)x / 10 + 0.03f, 1, (float)y / 10 + 0.03f);
        planeInstance.transform.position = new Vector3((float)x / 2 + 0.15f, 0.2f, (float)y / 2 + 0.15f);

        unitX = Instantiate(UnitX);
        unitX.transform.position = new Vector3(0, 0, 0);
        unitX.transform.localScale = new Vector3((x + 0.3f) / 1.3f, 1, 1);
        unitX.transform.GetChild(0).gameObject.tag = "Ground";
        unitX = Instantiate(UnitX);
        unitX.transform.position = new Vector3(0, 0, y);
        unitX.transform.localScale = new Vector3((x + 0.2f) / 1.3f, 1, 1);
        unitX.transform.GetChild(0).gameObject.tag = "Ground";



        UnitY = Instantiate(UnitX);
        UnitY.transform.position = new Vector3(0.3f, 0, 0.3f);
        UnitY.transform.Rotate(0, -90, 0);
        unitY = Instantiate(UnitY);
        unitY.transform.position = new Vector3(0.3f, 0, 0.3f);
        unitY.transform.localScale = new Vector3(y / 1.3f, 1, 1);
        unitY.transform.GetChild(0).gameObject.tag = "Ground";
        unitY = Instantiate(UnitY);
        unitY.transform.position = new Vector3(x + .3f, 0, 0.3f);
        unitY.transform.localScale = new Vector3(y / 1.3f, 1, 1);
        unitY.transform.GetChild(0).gameObject.tag = "Ground";
        // BuildWall makes its own template, so this one is hidden now.
        UnitY.SetActive(false);

        // Generator cell (cx, cy) stands for maze cell (cx-1, cy-1); the extra ring at index 0 and
        // at x+1 or y+1 is marked visited below.
        cells = new Boolean[x + 2, y + 2];
        wallX = new Boolean[y + 1, x + 1];
        wallY = new Boolean[x + 1, y + 1];
        stack = new Stack<Vec2>();
        position = new Vec2();

        // Every wall starts closed; carving only opens the edges between cells it connects.
        for (int i = 0; i <= y; i++)
        {
            for (int j = 0; j <= x; j++)
            {
                wallX[i, j] = true;
                wallY[j, i] = true;
            }
        }

        for (int i = 0; i < x + 2; i++)
        {
            cells[i, 0] = true;
            cells[i, y + 1] = true;
        }

        for (int i = 0; i < y + 2; i++)
        {
            cells[0, i] = true;
            cells[x + 1, i] = true;
        }
        // The walk starts at maze cell (0,0).
        position = new Vec2(1, 1);
        stack.Push(position);
        cells[1, 1] = true;
        generateMaze(x, y);

        // Only the edges that BuildWall reads are copied; the last index of each generator grid
        // holds outer edges.
        for (int i = 0; i < y; i++)
        {
            // Column 0 is the outer wall and is not copied.
            for (int j = 1; j < x; j++)
            {
                CurrentLevel.wallX[i, j] = wallX[i, j];
            }
        }

        // For wallY, index 0 is the bottom border row, and it is skipped as well.
        for (int i = 0; i < x; i++)
        {
            for (int j = 1; j < y; j++)
            {
                CurrentLevel.wallY[i, j] = wallY[i, j];
            }
        }


    }


    /// <summary>
    /// getNext moves into a random unvisited neighbour and pushes the cell it came from; at a dead
    /// end, the last cell is popped and becomes current. Each carve opens one wall into a cell not
    /// yet visited, so no loops form. The loop ends when the stack is empty.
    /// </summary>
    public void generateMaze(int x, int y)
    {

        while (stack.Count > 0)
        {
            if (!getNext())
            {
                Vec2 temp = stack.Pop();
                position = new Vec2(temp.x, temp.y);
            }
        }
    }



    /// <summary>
    /// Returns false at a dead end. Otherwise it pushes a copy of the current cell, because
    /// position is then changed in place. It picks one of the dir candidates with Random.Range(0,
    /// dir), whose upper bound is exclusive, marks the new cell visited and opens the wall in
    /// between.
    /// </summary>
    private Boolean getNext()
    {
        int dir = 0;
        int[] temp = new int[4];

        if (!cells[position.x + 1, position.y])
        {
            temp[dir] = EAST;
            dir++;
        }
        if (!cells[position.x - 1, position.y])
        {
            temp[dir] = WEAST;
            dir++;
        }
        if (!cells[position.x, position.y + 1])
        {
            temp[dir] = NORTH;
            dir++;
        }
        if (!cells[position.x, position.y - 1])
        {
            temp[dir] = SOUTH;
            dir++;
        }

        if (dir > 0)
        {
            stack.Push(new Vec2(position.x, position.y));
            var rand = UnityEngine.Random.Range(0, dir);
            // After the move, generator x-1 and y-1 are maze coordinates. Example: going east from
            // (1,1) to (2,1) clears wallX[0,1], the edge at world x=1 between maze columns 0 and
            // 1. Going west clears the edge at the old column, which is wallX[row, new x].
            switch (temp[rand])
            {
                case 0:
                    position.x += 1;
                    cells[position.x, position.y] = true;
                    wallX[position.y - 1, position.x - 1] = false;
                    break;
                case 1:
                    position.x -= 1;
                    cells[position.x, position.y] = true;
                    wallX[position.y - 1, position.x] = false;
                    break;
                case 2:
                    position.y += 1;
                    cells[position.x, position.y] = true;
                    wallY[position.x - 1, position.y - 1] = false;
                    break;
                case 3:
                    position.y -= 1;
                    cells[position.x, position.y] = true;
                    wallY[position.x - 1, position.y] = false;
                    break;

            }
            return true;
        }
        return false;
    }


}
