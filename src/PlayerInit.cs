/*
 * Lets the user place, move, link and delete the player, the goal, keys and two kinds of doors,
 * then save the result to CurrentLevel. Update handles the mouse. The first frame of a press picks
 * or creates a piece depending on current_option (0 player, 1 goal, 2 key, 3 X door, 4 Y door, 5
 * delete). Held frames drag that piece on whole-number coordinates, and release registers a newly
 * created piece through AddKey, AddDoorX or AddDoorY. Links live in key_door_mapX and
 * key_door_mapY, indexed [door id][key id], whose row 0 is a placeholder matching the null at
 * index 0 of doorsX and doorsY. init loads everything from CurrentLevel and SaveKeyAndDoor writes
 * it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInit : MonoBehaviour {
    /// <summary>
    /// Its sprite shows whether this tool is on: on while is_on is true, off otherwise.
    /// </summary>
    public Button button;
    public Sprite on;
    public Sprite off;
    /// <summary>
    /// _player, _goal, _kies, _doorx and _doory are prefabs cloned by init and by create options 2
    /// to 4.
    /// </summary>
    public GameObject _player;
    public GameObject _goal;
    public GameObject _kies;
    public GameObject _doorx;
    public GameObject _doory;

    //paneles panel principal
    public GameObject panelMove;
    public GameObject panelZoom;
    public GameObject panelRound;
    public GameObject panelTrap;
    public GameObject panelPlayer;

    private bool is_on;

    /// <summary>
    /// Option buttons are indexed like current_option; after ToggleOption turns an option on, or
    /// after SelectOption, only one button shows the on sprite.
    /// </summary>
    public Button[] options;
    /// <summary>
    /// Holds one flag per option button, sized in init; only ToggleOption reads it.
    /// </summary>
    private bool[] op_stats;

    /// <summary>
    /// These are static so RoundInitialyze can drag the same player and goal objects.
    /// </summary>
    public static GameObject player;
    public static GameObject goal;
    /// <summary>
    /// Holds keys by id; each key's KeyId.id equals its index here, which AddKey and the
    /// renumbering in RemoveKey keep true.
    /// </summary>
    private static List<GameObject> kies;
    /// <summary>
    /// Holds X doors by id, with a null at index 0 so real door ids start at 1 and match the rows
    /// of key_door_mapX.
    /// </summary>
    private static List<GameObject> doorsX;
    private static List<GameObject> doorsY;
    /// <summary>
    /// Link matrix indexed [door id][key id]. Row 0 belongs to no door and holds one cell per key,
    /// so key_door_mapX[0].Count is the key count used to size new door rows and to give new keys
    /// their ids.
    /// </summary>
    private List<List<bool>> key_door_mapX;
    private List<List<bool>> key_door_mapY;


    //Control de acciones
    private bool action;
    /// <summary>
    /// Set when a press cloned a new key or door; on release it makes Update register that object,
    /// and then it is cleared.
    /// </summary>
    private bool created;

    private Ray ray;
    private RaycastHit hit;

    /// <summary>
    /// The active tool option, set only by SelectOption: 0 player, 1 goal, 2 key, 3 X door, 4 Y
    /// door, 5 delete.
    /// </summary>
    private int current_option;
    /// <summary>
    /// True while temp should follow the pointer; a hit outside delete mode sets it and release
    /// clears it.
    /// </summary>
    private bool move;

    //Auxiliares
    private GameObject temp;
    private Vector3 point;
    
    //--Key Selection
    private List<GameObject> hilight_list;
    /// <summary>
    /// True while a door is held (holder_id is a door id and dx names its map); clicking keys then
    /// toggles their links to that door.
    /// </summary>
    private bool key_take;
    /// <summary>
    /// True while a key is held (holder_id is a key id); clicking doors then toggles their links to
    /// that key.
    /// </summary>
    private bool door_take;
    /// <summary>
    /// Chooses the held door's map: true for key_door_mapX, false for key_door_mapY; it matters
    /// only while key_take is set.
    /// </summary>
    private bool dx;
    /// <summary>
    /// Id of the highlighted key (door_take) or door (key_take, dx for an X door); it counts only
    /// while one of those flags is set. The held piece is clicked again to release it.
    /// </summary>
    private int holder_id;

    //-- Initialyze
    private void Start() {
        // Builds the pieces and link maps from CurrentLevel before the first Update.
        init();
    }
    private void Update() {
        // Nothing happens unless TogglePlayer or SetPlayer has switched this tool on.
        if (is_on) {
            if (Input.GetMouseButton(0)) {
                // Picking runs only on the first frame of a press; action then stays true until
                // release, so holding the button only drags.
                if (!action) {
                    // A press for which CameraEgle.IsBelong returns true picks nothing, yet action
                    // is still set, so the rest of that press is ignored.
                    if (!CameraEgle.IsBelong(Input.mousePosition)) {
                        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out hit)) {
                            // Every option except 5 picks or creates a piece and starts dragging
                            // it; option 5 deletes whatever was hit.
                            if (current_option != 5) {
                                move = true;
                                //Seleccionando objetos para mover
                                switch (hit.collider.gameObject.tag) {
                                    case "Player"://0
                                        temp = player;
                                        break;
                                    case "Finish"://1
                                        temp = goal;
                                        break;
                                    case "Key":
                                        // The KeyId on the hit collider or one of its parents
                                        // gives the index into kies.
                                        temp = kies[hit.collider.gameObject.GetComponentInParent<KeyId>().id];
                                        if (current_option == 2) {//Implica que la opcion accitva es key se otorgan privilegios
                                            // Clicking any key other than the held one highlights
                                            // it and its doors; clicking the held key again
                                            // releases it and clears the highlight.
                                            if (!door_take || holder_id != hit.collider.gameObject.GetComponentInParent<KeyId>().id) {
                                                HilightKey(temp);
                                            } else {
                                                ResetHilight();
                                                door_take = false;
                                                key_take = false;
                                                holder_id = -1;
                                            }
                                        } else if(key_take){//Implica que alguna puerta esta hilighteada
                                            if (dx) {
                                                KeyId id = temp.GetComponent<KeyId>();
                                                bool linked = !key_door_mapX[holder_id][id.id];
                                                key_door_mapX[holder_id][id.id] = linked;
                                                
                                                if (linked) {
                                                    id.SetHilight(true);
                                                    hilight_list.Add(temp);
                                                } else {
                                                    id.SetHilight(false);
                                                }
                                            } else {
                                                KeyId id = temp.GetComponent<KeyId>();
                                                bool linked = !key_door_mapY[holder_id][id.id];
                                                key_door_mapY[holder_id][id.id] = linked;

                                                if (linked) {
                                                    id.SetHilight(true);
                                                    hilight_list.Add(temp);
                                                } else {
                                                    id.SetHilight(false);
                                                }
                                            }
                                            
                                        }
                                        break;
                                    case "DoorX":
                                        temp = doorsX[hit.collider.gameObject.GetComponentInParent<KeyId>().id];
                                        // Options 3 and 4 both let either kind of door be picked;
                                        // an X door is released only when the held door is this
                                        // same X door (dx true).
                                        if (current_option == 3 || current_option == 4) {//Implica que la opcion accitva es puerta se otorgan privilegios
                                            if (!key_take || !dx || holder_id != hit.collider.gameObject.GetComponentInParent<KeyId>().id) {
                                                HilightDoorX(temp);
                                            } else {
                                                ResetHilight();
                                                door_take = false;
                                                key_take = false;
                                                holder_id = -1;
                                            }
                                        } else if (door_take) {//Implica que alguna llave esta hilighteada
                                            KeyId id = temp.GetComponent<KeyId>();
                                            bool linked = !key_door_mapX[id.id][holder_id];
                                            key_door_mapX[id.id][holder_id] = linked;

                                            if (linked) {
                                                id.SetHilight(true);
                                                hilight_list.Add(temp);
                                            } else {
                                                id.SetHilight(false);
                                            }

                                        }
                                        break;
                                    case "DoorY":
                                        temp = doorsY[hit.collider.gameObject.GetComponentInParent<KeyId>().id];
                                        if (current_option == 4 || current_option == 3) {//Implica que la opcion accitva es puerta se otorgan privilegios
                                            // The release branch requires the held door to be a Y
                                            // door (dx false) with the same id; otherwise this Y
                                            // door becomes the held one.
                                            if (!key_take || dx || holder_id != hit.collider.gameObject.GetComponentInParent<KeyId>().id) {
                                                HilightDoorY(temp);
                                            } else {
                                                ResetHilight();
                                                door_take = false;
                                                key_take = false;
                                                holder_id = -1;
                                            }
                                        } else if (door_take) {//Implica que alguna llave esta hilighteada
                                            KeyId id = temp.GetComponent<KeyId>();
                                            bool linked = !key_door_mapY[id.id][holder_id];
                                            key_door_mapY[id.id][holder_id] = linked;

                                            if (linked) {
                                                id.SetHilight(true);
                                                hilight_list.Add(temp);
                                            } else {
                                                id.SetHilight(false);
                                            }

                                        }
                                        break;

                                    // A hit on something untagged: options 0 and 1 jump the player
                                    // or goal to the pointer and drop any hold, and options 2 to 4
                                    // clone a new piece that is registered on release.
                                    default:
                                        switch (current_option) {
                                            case 0:
                                                temp = player;
                                                key_take = false;
                                                door_take = false;
                                                break;
                                            case 1:
                                                temp = goal;
                                                key_take = false;
                                                door_take = false;
                                                break;
                                            case 2:
                                                temp = Instantiate(_kies);
                                                created = true;
                                                key_take = false;
                                                break;
                                            case 3:
                                                door_take = false;
                                                temp = Instantiate(_doorx);
                                                created = true;
                                                break;
                                            case 4:
                                                temp = Instantiate(_doory);
                                                created = true;
                                                door_take = false;
                                                break;
                                        }
                                        break;
                                }
                            } else {
                                // Traps and rounds are removed from CurrentLevel at their ID
                                // coordinates before their UnitXX is deleted; keys and doors go
                                // through the removers so that ids and maps stay aligned.
                                switch (hit.collider.gameObject.tag) {
                                    case "Trap":
                                        UnitXX unit = hit.collider.gameObject.GetComponent<UnitXX>();

                                        ID id = unit.parent.GetComponent<ID>();
                                        CurrentLevel.RemoveTrap(id.x, id.y);
                                        unit.delete();
                                        break;
                                    case "Round":
                                        UnitXX units = hit.collider.gameObject.GetComponent<UnitXX>();

                                        ID ids = units.parent.GetComponent<ID>();
                                        CurrentLevel.RemoveRound(ids.x, ids.y);
                                        units.delete();
                                        break;

                                    case "Key":
                                        RemoveKey(hit.collider.gameObject);
                                        break;
                                    case "DoorX":
                                        RemoveDoorX(hit.collider.gameObject);
                                        break;
                                    case "DoorY":
                                        RemoveDoorY(hit.collider.gameObject);
                                        break;
                                }

                            }
                        }
                    }
                    action = true;
                }
                // Runs on every held frame, including the first. The pointer ray is sampled at a
                // distance equal to the camera height minus one, then x and z are truncated and y
                // is set to 0. For example, 3.7 becomes 3 and -2.3 becomes -2.
                if (move) {
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    point = ray.GetPoint(Camera.main.transform.position.y - 1);
                    temp.transform.position = new Vector3((int)point.x, 0, (int)point.z);
                }
            } else {
                action = false;
                move = false;
                // Only a piece cloned during this press is registered, and the option still active
                // at release decides which adder runs.
                if (created) {
                    switch (current_option) {
                        case 2:
                            AddKey(temp);
                            break;
                        case 3:
                            AddDoorX(temp);
                            break;
                        case 4:
                            AddDoorY(temp);
                            break;
                    }
                }
                created = false;
            }
        }
    }
    //=============HILIGTH====================

    public void HilightKey(GameObject key) {
        // Clears the previous highlight first, so only one piece is held at a time.
        ResetHilight();
        KeyId id = key.GetComponentInParent<KeyId>();
        id.SetHilight(true);
        holder_id = id.id;
        hilight_list.Add(kies[holder_id]);
        key_take = false;
        door_take = true;
        // Row i is X door i; each row whose cell for this key is set highlights that door and adds
        // it to hilight_list for the next reset.
        for (int i = 0; i < key_door_mapX.Count; i++) {
            if (key_door_mapX[i][holder_id]) {
                hilight_list.Add(doorsX[i]);
                doorsX[i].GetComponent<KeyId>().SetHilight(true);
            }
        }

        for (int i = 0; i < key_door_mapY.Count; i++) {
            if (key_door_mapY[i][holder_id]) {
                hilight_list.Add(doorsY[i]);
                doorsY[i].GetComponent<KeyId>().SetHilight(true);
            }
        }
    }
    public void HilightDoorX(GameObject door) {
        ResetHilight();
        KeyId id = door.GetComponentInParent<KeyId>();
        id.SetHilight(true);
        holder_id = id.id;
        hilight_list.Add(doorsX[holder_id]);
        key_take = true;
        door_take = false;
        dx = true;
        // Scans this door's row across all keys, using the placeholder row's length as the key
        // count, and highlights each linked key.
        for (int i = 0; i < key_door_mapX[0].Count; i++) {
            if (key_door_mapX[holder_id][i]) {
                hilight_list.Add(kies[i]);
                kies[i].GetComponent<KeyId>().SetHilight(true);
            }
        } 
    }
    public void HilightDoorY(GameObject door) {
        ResetHilight();
        KeyId id = door.GetComponentInParent<KeyId>();
        id.SetHilight(true);
        holder_id = id.id;
        hilight_list.Add(doorsY[holder_id]);
        key_take = true;
        door_take = false;
        dx = false;
        for (int i = 0; i < key_door_mapY[0].Count; i++) {
            if (key_door_mapY[holder_id][i]) {
                hilight_list.Add(kies[i]);
                kies[i].GetComponent<KeyId>().SetHilight(true);
            }
        }
    }

    public void ResetHilight() {
        // Skips entries that compare equal to null, as Unity objects do once destroyed.
        foreach (GameObject go in hilight_list) {
            if(go != null)
                go.GetComponent<KeyId>().SetHilight(false);
        }
        hilight_list = new List<GameObject>();
    }

    //==============ADDERS=====================


    public void AddKey(GameObject key) {
        // A new key adds one false column to every door row, placeholder included, and its id is
        // the new row length minus one. Example: with two keys, row 0 grows from 2 to 3 cells and
        // the key gets id 2.
        foreach (List<bool> list in key_door_mapX) {
            list.Add(false);
        }
            
        key.GetComponent<KeyId>().id = key_door_mapX[0].Count -1;

        foreach (List<bool> list in key_door_mapY) {
            list.Add(false);
        }

        // Assigns the same id again from the Y map, whose placeholder row grows in step.
        key.GetComponent<KeyId>().id = key_door_mapY[0].Count - 1;
        // Appending at the end keeps kies[id] equal to this key.
        kies.Add(key);
    }

    public void AddDoorX(GameObject door) {
        List<bool> list = new List<bool>();
        // A new door row gets one false cell per existing key, counted from the placeholder row.
        // Its id is the new row count minus one, which is at least 1 because of row 0.
        for (int i = 0, max = key_door_mapX[0].Count; i < max; i++) {
            list.Add(false);
        }
        key_door_mapX.Add(list);
        door.GetComponent<KeyId>().id = key_door_mapX.Count - 1;
        // doorsX grows in step with the map rows, so doorsX[id] is this door.
        doorsX.Add(door);
    }
    public void AddDoorY(GameObject door) {
        List<bool> list = new List<bool>();
        for (int i = 0, max = key_door_mapY[0].Count; i < max; i++) {
            list.Add(false);
        }
        key_door_mapY.Add(list);
        door.GetComponent<KeyId>().id = key_door_mapY.Count - 1;
        doorsY.Add(door);
    }

    //==============REMOVERS===================
    public void RemoveKey(GameObject key) {
        KeyId k = key.GetComponentInParent<KeyId>();
        int pos = k.id;
        // A held key that is removed is let go; a held key after it moves down with its id.
        if (door_take && holder_id == pos) {
            ResetHilight();
            door_take = false;
        } else if (door_take && holder_id > pos) {
            holder_id--;
        }
        // Removes this key's column from every row of both maps, then shifts later keys down.
        // Example: removing id 1 from keys 0, 1 and 2 leaves the old key 2 at index 1 with id 1.
        foreach (List<bool> list in key_door_mapX) {
            list.RemoveAt(pos);
        }
        foreach (List<bool> list in key_door_mapY) {
            list.RemoveAt(pos);
        }
        kies.RemoveAt(pos);

        for (int i = pos; i < kies.Count; i++) {
            kies[i].GetComponent<KeyId>().id = i;
        }

        // The KeyId's Delete runs last, once the key has left every list.
        k.Delete();
    }
    public void RemoveDoorX(GameObject door) {
        KeyId k = door.GetComponentInParent<KeyId>();
        int pos = k.id;
        // Adjusts the hold as RemoveKey does, but only when the held piece is an X door.
        if (key_take && dx && holder_id == pos) {
            ResetHilight();
            key_take = false;
        } else if (key_take && dx && holder_id > pos) {
            holder_id--;
        }
        // Row 0 is the placeholder and is kept; real door ids start at 1.
        if(pos > 0)
            key_door_mapX.RemoveAt(pos);
        doorsX.RemoveAt(pos);

        // Doors after the removed one move down one index, and their ids are rewritten to match.
        for (int i = pos; i < doorsX.Count; i++) {
            doorsX[i].GetComponent<KeyId>().id = i;
        }

        k.Delete();

    }
    public void RemoveDoorY(GameObject door) {
        KeyId k = door.GetComponentInParent<KeyId>();
        int pos = k.id;
        if (key_take && !dx && holder_id == pos) {
            ResetHilight();
            key_take = false;
        } else if (key_take && !dx && holder_id > pos) {
            holder_id--;
        }
        // As with X doors, row 0 is never removed.
        if (pos > 0)
            key_door_mapY.RemoveAt(pos);
        doorsY.RemoveAt(pos);

        for (int i = pos; i < doorsY.Count; i++) {
            doorsY[i].GetComponent<KeyId>().id = i;
        }

        k.Delete();

    }

    //============SAVE========

    public void SaveKeyAndDoor() {
        // Replaces the stored lists and writes each piece as a flat x, z pair, the format init
        // reads back two values at a time.
        CurrentLevel.key = new List<int>();
        CurrentLevel.doorX = new List<int>();
        CurrentLevel.doorY = new List<int>();
        CurrentLevel.player = player.transform.position;
        CurrentLevel.goal = goal.transform.position;
        foreach (GameObject g in kies) {
            // Adding .4 before flooring turns values just below an integer into that integer:
            // 2.9999 gives 3, 3.0 gives 3 and 2.5 gives 2.
            CurrentLevel.key.Add(Mathf.FloorToInt(g.transform.position.x + .4f));
            CurrentLevel.key.Add(Mathf.FloorToInt(g.transform.position.z + .4f));

        }

        // Starts at 1 to skip the null placeholder at index 0.
        for (int i = 1; i < doorsX.Count; i++) {
            CurrentLevel.doorX.Add(Mathf.FloorToInt(doorsX[i].transform.position.x + .4f));
            CurrentLevel.doorX.Add(Mathf.FloorToInt(doorsX[i].transform.position.z + .4f));
        }

        for (int i = 1; i < doorsY.Count; i++) {
            CurrentLevel.doorY.Add(Mathf.FloorToInt(doorsY[i].transform.position.x + .4f));
            CurrentLevel.doorY.Add(Mathf.FloorToInt(doorsY[i].transform.position.z + .4f));
        }

        // Hands over the map lists themselves, placeholder row included, so CurrentLevel refers to
        // the same List objects this component keeps editing.
        CurrentLevel.linkX = key_door_mapX;
        CurrentLevel.linkY = key_door_mapY;
    }

    //============PANELS=========
    public void TogglePlayer() {
        // Turning on hides the other tool panels and shows this one; turning off hides only this
        // panel.
        is_on = !is_on;
        if (is_on) {
            panelMove.SetActive(false);
            panelZoom.SetActive(false);
            panelTrap.SetActive(false);
            panelRound.SetActive(false);
            panelPlayer.SetActive(true);
            button.image.sprite = on;
        } else {
            panelPlayer.SetActive(false);
            button.image.sprite = off;
        }
    }
    /// <summary>
    /// Sets the state directly and syncs this panel and the sprite, leaving the other panels as
    /// they are.
    /// </summary>
    public void SetPlayer(bool player) {
        is_on = player;
        if (is_on) {
            panelPlayer.SetActive(true);
            button.image.sprite = on;
        } else {
            panelPlayer.SetActive(false);
            button.image.sprite = off;
        }
    }


    //----------OPTIONS----
    public void ToggleOption(int p) {
        // Flips the flag for p; when it turns on, every option button shows off except p.
        // current_option does not change here.
        op_stats[p] = !op_stats[p];
        if (op_stats[p]) {
            for (int i = 0; i < options.Length; i++) {
                options[i].image.sprite = off;
            }
            options[p].image.sprite = on;
        } else {
            options[p].image.sprite = off;
        }
    }
    public void SelectOption(int p) {
        // Marks p as on, shows only p's button as on, and makes p the active option.
        op_stats[p] = true;
        for (int i = 0; i < options.Length; i++) {
            options[i].image.sprite = off;
        }
        current_option = p;
        options[p].image.sprite = on;
    }

    //=====INIT==========


    public void init() {
        // Order matters here: keys are added before doors so that each door row is sized to the
        // loaded key count.
        hilight_list = new List<GameObject>();
        player = Instantiate(_player);
        goal = Instantiate(_goal);
        temp = player;
        op_stats = new bool[options.Length];
        kies = new List<GameObject>();
        doorsX = new List<GameObject>();
        doorsY = new List<GameObject>();
        // The null placeholders make the first real door id 1.
        doorsX.Add(null);
        doorsY.Add(null);

        key_door_mapX = new List<List<bool>>();
        // Placeholder rows start empty, and AddKey grows them to one cell per key.
        key_door_mapX.Add(new List<bool>());
        key_door_mapY = new List<List<bool>>();
        key_door_mapY.Add(new List<bool>());

        GameObject obj;

        for (int i = 0; i < CurrentLevel.key.Count; i += 2) {
            obj = Instantiate(_kies);
            // CurrentLevel.key holds x, z pairs, so the loop steps by two.
            obj.transform.position = new Vector3(CurrentLevel.key[i], 0, CurrentLevel.key[i + 1]);
            AddKey(obj);
        }

        for (int i = 0; i < CurrentLevel.doorX.Count; i += 2) {
            obj = Instantiate(_doorx);
            obj.transform.position = new Vector3(CurrentLevel.doorX[i], 0, CurrentLevel.doorX[i + 1]);
            AddDoorX(obj);
        }

        for (int i = 0; i < CurrentLevel.doorY.Count; i += 2) {
            obj = Instantiate(_doory);
            obj.transform.position = new Vector3(CurrentLevel.doorY[i], 0, CurrentLevel.doorY[i + 1]);
            AddDoorY(obj);
        }
        player.transform.position = CurrentLevel.player;
        goal.transform.position = CurrentLevel.goal;
        // The maps built by the adders are then replaced by the stored ones, so a stored map must
        // already include its placeholder row; an empty stored map gets one added.
        key_door_mapX = CurrentLevel.linkX;
        key_door_mapY = CurrentLevel.linkY;
        if (key_door_mapX.Count == 0) {
            key_door_mapX.Add(new List<bool>());
        }
        if (key_door_mapY.Count == 0) {
            key_door_mapY.Add(new List<bool>());
        }

    }
    //=====GETTERS============
    public static GameObject getKey(GameObject hit) {
        // Maps a hit collider to its registered key through the KeyId on it or on a parent;
        // RoundInitialyze uses these getters to drag keys and doors.
        return kies[hit.gameObject.GetComponentInParent<KeyId>().id];
    }

    public static GameObject getDoorX(GameObject hit) {
        return doorsX[hit.gameObject.GetComponentInParent<KeyId>().id];
    }

    public static GameObject getDoorY(GameObject hit) {
        return doorsY[hit.gameObject.GetComponentInParent<KeyId>().id];
    }
}
