/*
 * Builds the playable maze for the current level when the scene starts, using the grid size in
 * GameConfiguration and the layout in CurrentLevel. Start picks prefabs for the chosen material
 * and runs BuildWall. BuildWall places the floor and cameras, then walls, traps, round objects,
 * keys and doors, then the player and goal, pausing briefly between placements, and finally starts
 * the clock. Keys and doors share one boolean table per door direction, with a row per door and a
 * column per key. InsertKey consumes a picked-up key's column and notifies each linked door.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallInitialyze : MonoBehaviour {
    /// <summary>
    /// Start indexes each array with GameConfiguration.currentMaterial, so every array needs an
    /// entry at that index.
    /// </summary>
    public GameObject[] Unit, planeX, TrapX, Round;
    public GameObject Goal, Key, DoorX, DoorY;
    private GameObject UnitX, UnitY, plane, Trap, round;
    public GameObject player;
    public Camera top1;
    public Camera top2;
    private float max_height = 30;
    /// <summary>
    /// These thresholds are compared with the grid width x only.
    /// </summary>
    private int camera_level_thresold1 = 50;
    private int camera_level_thresold2 = 40;
    private int camera_level_thresold3 = 30;
    private GameObject unitX, unitY, trap, roundIns, playerInstance, goalInstance, planeInstance;
    /// <summary>
    /// Row i of a map belongs to the door with id i in doorsX or doorsY, and column j to the key
    /// with id j in kies. True means that door still waits for that key. Row 0 and the null at
    /// doors index 0 are placeholders, so door ids start at 1.
    /// </summary>
    private List<GameObject> kies, doorsX, doorsY;
    private List<List<bool>> key_door_mapX, key_door_mapY;

    /// <summary>
    /// Static, so it outlives scene loads. Start clears it before BuildWall may set it again for a
    /// large grid.
    /// </summary>
    public static bool top_move = false;

    public Material material;
    void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GameConfiguration.CalibratePosition();
        top_move = false;
        UnitX = Unit[GameConfiguration.currentMaterial];
        plane = planeX[GameConfiguration.currentMaterial];
        Trap = TrapX[GameConfiguration.currentMaterial];
        round = Round[GameConfiguration.currentMaterial];
        StartCoroutine(BuildWall(GameConfiguration.edit_window_x, GameConfiguration.edit_window_y));
    }
    IEnumerator BuildWall(int x, int z) {
        WaitForSeconds wait = new WaitForSeconds(0.005f);
        planeInstance = Instantiate(plane);
        // The floor's size and centre grow with the grid: x = 6, z = 8 gives scale (0.62, 1, 0.82)
        // at position (3.1, 0.2, 4.1).
        planeInstance.transform.localScale = new Vector3(x / 10.0f + 0.02f, 1, z / 10.0f + 0.02f);
        planeInstance.transform.position = new Vector3(x / 2.0f + 0.1f, 0.2f, z / 2.0f + 0.1f);        
        // Top camera height starts at the grid diagonal and is capped at 30, which sets top_move,
        // then width may override it. 6x8 gives 10. 20x30 gives 36.1, capped to 30. 35x35 gives 40
        // and 60x60 gives 57, both with full-screen top viewports.
        float height = Mathf.Sqrt(x * x + z * z);
        if (height > max_height) {
            height = max_height;
            top_move = true;
        }
        if (x > camera_level_thresold1) {
            height = 57f;
            top1.rect = new Rect(new Vector2(0, 0), new Vector2(1, 1));
            top2.rect = new Rect(new Vector2(0, 0), new Vector2(1, 1));
        } else if (x > camera_level_thresold2) {
            height = 48f;
            top1.rect = new Rect(new Vector2(0, 0), new Vector2(1, 1));
            top2.rect = new Rect(new Vector2(0, 0), new Vector2(1, 1)); 
        } else if (x > camera_level_thresold3) {
            height = 40f;
            top1.rect = new Rect(new Vector2(0, 0), new Vector2(1, 1));
            top2.rect = new Rect(new Vector2(0, 0), new Vector2(1, 1));
        }
        // The main camera uses the uncapped diagonal, unlike the top cameras.
        Camera.main.transform.position = new Vector3(x / 2.0f, Mathf.Sqrt(x * x + z * z), z / 2.0f);
        top1.gameObject.transform.position = new Vector3(x / 2.0f, height, z / 2.0f);
        top2.gameObject.transform.position = new Vector3(x / 2.0f, height, z / 2.0f);
        unitX = Instantiate(UnitX);
        unitX.transform.position = new Vector3(0, 0, 0);
        // The outer wall scale is (x + 0.2) / 1.2, so x = 10 gives 8.5.
        unitX.transform.localScale = new Vector3((x + 0.2f) / 1.2f, 1f, 1f);

        unitX = Instantiate(UnitX);
        unitX.transform.position = new Vector3(0, 0, z);
        unitX.transform.localScale = new Vector3((x + 0.2f) / 1.2f, 1f, 1f);

        // UnitY is a rotated copy that serves as the template for every y-direction wall, so each
        // copy inherits the -90 degree turn. It is hidden once building ends.
        UnitY = Instantiate(UnitX);
        UnitY.transform.position = new Vector3(0.2f, 0, 0.2f);
        UnitY.transform.Rotate(0, -90, 0);

        unitY = Instantiate(UnitY);
        unitY.transform.position = new Vector3(0.2f, 0, 0.2f);
        unitY.transform.localScale = new Vector3(z / 1.2f, 1f, 1f);

        unitY = Instantiate(UnitY);
        unitY.transform.position = new Vector3(x + 0.2f, 0, 0.2f);
        unitY.transform.localScale = new Vector3(z / 1.2f, 1f, 1f);

        // wallY[i, j] places an x-direction wall at (i, 0, j), while wallX is indexed [j, i] and
        // places a y-direction wall at (i + 0.2, 0, j). Row j = 0 and column i = 0 are skipped
        // because the outer walls cover them. There is one wait per cell, so a 6x6 grid pauses 36
        // times.
        for (int i = 0; i < x; i++) {
            for (int j = 0; j < z; j++) {
                if (j > 0 && CurrentLevel.wallY[i, j]) {
                    unitX = Instantiate(UnitX);
                    unitX.transform.position = new Vector3(i, 0, j);
                }
                if (i > 0 && CurrentLevel.wallX[j, i]) {
                    unitY = Instantiate(UnitY);
                    unitY.transform.position = new Vector3(i + 0.2f, 0, j);
                }
                yield return wait;
            }
        }

        // Positions are flat (x, z) pairs, so pair i / 2 takes its type from typeTrap[i / 2]. Type
        // 3 makes both calls of types 1 and 2, and 0 or any other value changes nothing.
        for (int i = 0; i < CurrentLevel.trap.Count; i += 2) {
            trap = Instantiate(Trap);
            trap.transform.position = new Vector3(CurrentLevel.trap[i], 0, CurrentLevel.trap[i + 1]);
            switch (CurrentLevel.typeTrap[i / 2]) {
                case 0:
                    break;
                case 1:
                    trap.GetComponent<ID>().rotate();
                    break;
                case 2:
                    trap.GetComponent<ID>().negetiveRotationTrap();
                    break;
                case 3:
                    trap.GetComponent<ID>().rotate();
                    trap.GetComponent<ID>().negetiveRotationTrap();
                    break;
            }
        }
        for (int i = 0; i < CurrentLevel.round.Count; i += 2) {
            int type = 0;
            // The type is read before instantiating, so if typeRound has fewer entries than there
            // are pairs, that object is never created. Any exception in the body is swallowed and
            // the loop moves on.
            try {
                type = CurrentLevel.typeRound[i / 2];
                roundIns = Instantiate(round);
                roundIns.transform.position = new Vector3(CurrentLevel.round[i], 0, CurrentLevel.round[i + 1]);
                switch (type) {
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
            } catch (System.Exception) { }
        }

        
        // Row 0 of each map sets how many columns AddDoorX and AddDoorY give new rows and is where
        // AddKey reads the new key id. Keys are therefore added before doors.
        kies = new List<GameObject>();
        doorsX = new List<GameObject>();
        doorsY = new List<GameObject>();
        doorsX.Add(null);
        doorsY.Add(null);
        key_door_mapX = new List<List<bool>>();
        key_door_mapX.Add(new List<bool>());
        key_door_mapY = new List<List<bool>>();
        key_door_mapY.Add(new List<bool>());
        for (int i = 0; i < CurrentLevel.key.Count; i += 2) {
            GameObject key = Instantiate(Key);
            key.transform.position = new Vector3(CurrentLevel.key[i], 0, CurrentLevel.key[i+1]);
            AddKey(key);
            yield return wait;
        }
        for (int i = 0; i < CurrentLevel.doorX.Count; i+=2) {
            GameObject door = Instantiate(DoorX);
            door.transform.position = new Vector3(CurrentLevel.doorX[i], 0, CurrentLevel.doorX[i + 1]);
            AddDoorX(door);
            yield return wait;
        }
        for (int i = 0; i < CurrentLevel.doorY.Count; i += 2) {
            GameObject door = Instantiate(DoorY);
            door.transform.position = new Vector3(CurrentLevel.doorY[i], 0, CurrentLevel.doorY[i + 1]);
            AddDoorY(door);
            yield return wait;
        }
        // From here on the level's link tables replace the rows built above, which only numbered
        // doors and keys. Their row and column order must match the placement order above.
        key_door_mapX = CurrentLevel.linkX;
        key_door_mapY = CurrentLevel.linkY;
        int key_count = 0;
        // A door's required key count is the number of true entries in its row, so [false, true,
        // true] gives 2.
        int total_key = key_door_mapX[0].Count;
        for(int i = 1; i < doorsX.Count; i++) {
            key_count = 0;
            for (int j = 0; j < total_key; j++) {
                if (key_door_mapX[i][j]) {
                    key_count++;
                }
            }
            doorsX[i].GetComponent<DoorAnim>().SetKeyCount(key_count);
        }
        for(int i = 1; i < doorsY.Count; i++) {
            key_count = 0;
            for (int j = 0; j < total_key; j++) {
                if (key_door_mapY[i][j]) {
                    key_count++;
                }
            }
            doorsY[i].GetComponent<DoorAnim>().SetKeyCount(key_count);
        }
        playerInstance = Instantiate(player);
        playerInstance.transform.position = CurrentLevel.player;
        goalInstance = Instantiate(Goal);
        goalInstance.transform.position = CurrentLevel.goal;
       
        Camera.main.gameObject.SetActive(false);
        UnitY.SetActive(false);
        GameObject clock = GameObject.FindGameObjectWithTag("clock").transform.GetChild(0).gameObject;
        clock.SetActive(true);
        clock.GetComponent<Clock>().StratClock();
    }
    /// <summary>
    /// Clears the key's column in both maps and calls InsertKey on each door whose entry was true,
    /// so one key can count toward several doors. GetComponentInParent finds the KeyId on the
    /// object itself or an ancestor.
    /// </summary>
    public void InsertKey(GameObject key) {
        KeyId k = key.GetComponentInParent<KeyId>();
        for (int i = 0; i < key_door_mapX.Count; i++) {
            if (key_door_mapX[i][k.id]) {
                key_door_mapX[i][k.id] = false;
                doorsX[i].GetComponent<DoorAnim>().InsertKey();
            }
        }
        for (int i = 0; i < key_door_mapY.Count; i++) {
            if (key_door_mapY[i][k.id]) {
                key_door_mapY[i][k.id] = false;
                doorsY[i].GetComponent<DoorAnim>().InsertKey();
            }
        }
        k.Delete();
    }
    /// <summary>
    /// Appends a false column to every row and gives the key the new column index. The id is
    /// written twice and the second value wins; both are equal when the two maps hold the same
    /// number of keys.
    /// </summary>
    public void AddKey(GameObject key) {
        foreach (List<bool> l in key_door_mapX) {
            l.Add(false);
        }
        key.GetComponent<KeyId>().id = key_door_mapX[0].Count-1;
        foreach (List<bool> l in key_door_mapY) {
            l.Add(false);
        }
        key.GetComponent<KeyId>().id = key_door_mapY[0].Count - 1;
        kies.Add(key);
        
    }
    public void AddDoorX(GameObject door) {
        List<bool> list = new List<bool>();
        int size = key_door_mapX[0].Count;
        for (int i = 0; i < size; i++) {
            list.Add(false);
        }
        key_door_mapX.Add(list);
        door.GetComponent<KeyId>().id = key_door_mapX.Count-1;
        doorsX.Add(door);
    }
    public void AddDoorY(GameObject door) {
        List<bool> list = new List<bool>();
        int size = key_door_mapY[0].Count;
        for (int i = 0; i < size; i++) {
            list.Add(false);
        }
        key_door_mapY.Add(list);
        door.GetComponent<KeyId>().id = key_door_mapY.Count - 1;
        doorsY.Add(door);
    }
    /// <summary>
    /// Removes the key's column from every row and from kies, then renumbers the later keys so each
    /// id still equals its column and list position.
    /// </summary>
    public void RemoveKey(GameObject key) {
        KeyId k = key.GetComponentInParent<KeyId>();
        int id = k.id;
        foreach (List<bool> l in key_door_mapX) {
            l.RemoveAt(id);
        }
        foreach (List<bool> l in key_door_mapY) {
            l.RemoveAt(id);
        }
        kies.RemoveAt(id);
        for(int i = id; i < kies.Count; i++) {
            kies[i].GetComponent<KeyId>().id = i;
        }
        k.Delete();
        
    }
    /// <summary>
    /// The id &gt; 0 check keeps placeholder row 0. Later doors are renumbered so each id still
    /// equals its row and list index.
    /// </summary>
    public void RemoveDoorX(GameObject door) {
        KeyId d = door.GetComponentInParent<KeyId>();
        int id = d.id;
        if (id > 0) {
            key_door_mapX.RemoveAt(id);
        }
        doorsX.RemoveAt(id);
        for (int i = id; i < doorsX.Count; i++) {
            doorsX[i].GetComponent<KeyId>().id = i;
        }
        d.Delete();
    }
    public void RemoveDoorY(GameObject door) {
        KeyId d = door.GetComponentInParent<KeyId>();
        int id = d.id;
        if (id > 0) {
            key_door_mapY.RemoveAt(id);
        }
        doorsY.RemoveAt(id);
        for (int i = id; i < doorsY.Count; i++) {
            doorsY[i].GetComponent<KeyId>().id = i;
        }
        d.Delete();
    }

    public void SetMaterial() {
        
    }
}
