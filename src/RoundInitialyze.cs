/*
 * Places new rounds and drags existing rounds, traps, the player, the goal, keys and doors while
 * this tool is on. On the first frame of a press, the raycast hit decides what to move. A round or
 * trap is taken out of CurrentLevel and re-added where it is dropped, while the player, goal, keys
 * and doors are only moved through PlayerInit's statics. Any other hit clones a new round. Held
 * frames drag the object on whole-number coordinates, and release writes the rounded cell into its
 * ID and calls CurrentLevel.AddRound or AddTrap.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundInitialyze : MonoBehaviour {
    public Button button;
    public Sprite on;
    public Sprite off;
    public GameObject round;

    //paneles panel principal
    public GameObject panelMove;
    public GameObject panelZoom;
    public GameObject panelRound;
    public GameObject panelTrap;
    public GameObject panelPlayer;

    /// <summary>
    /// Chooses which registry release writes to; it is set false only when a trap is picked and
    /// reset to true on every release.
    /// </summary>
    private bool is_round = true;
    private bool is_on;
    private bool action;
    /// <summary>
    /// When true, a clicked round is picked up and moved; when false, it is deleted.
    /// </summary>
    public static bool move = true;
    /// <summary>
    /// Set when release must register roundInstance with CurrentLevel: a moved round or trap, or a
    /// newly cloned round.
    /// </summary>
    private bool created;

    private Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// The object that held frames drag: a round's or trap's parent, a PlayerInit piece, or a new
    /// clone.
    /// </summary>
    private GameObject roundInstance;
    private float cx, cz;//Coordenadas para agregar a la lista de round

    private bool is_move;
    // Update is called once per frame
    void Update() {
        if (is_on) {
            if (Input.GetMouseButton(0)) {
                // Runs once per press; action blocks it again until the button is released.
                if (!action) {
                    if (!CameraEgle.IsBelong(Input.mousePosition)) {
                        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out hit)) {
                            is_move = true;
                            if (hit.collider.CompareTag("Round")) {
                                UnitXX unit = hit.collider.gameObject.GetComponent<UnitXX>();

                                ID id = unit.parent.GetComponent<ID>();
                                // The round leaves the level registry at its old ID coordinates at
                                // once and is re-added on release only if it is being moved.
                                CurrentLevel.RemoveRound(id.x, id.y);

                                if (move) {
                                    roundInstance = unit.parent;
                                    Vector3 point = ray.GetPoint(Camera.main.transform.position.y - 1);
                                    cx = (int)(point.x + .2f);
                                    cz = (int)(point.z + .2f);
                                    CurrentLevel.current_round_type = id.type;
                                    created = true;
                                } else {
                                    is_move = false;
                                    created = false;
                                    unit.delete();
                                }
                            } else if (hit.collider.CompareTag("Trap")) {
                                UnitXX unit = hit.collider.gameObject.GetComponent<UnitXX>();
                                ID id = unit.parent.GetComponent<ID>();
                                CurrentLevel.RemoveTrap(id.x, id.y);

                                // A trap is always moved, never deleted here; setting is_round to
                                // false makes release call AddTrap with the trap's stored type.
                                roundInstance = unit.parent;
                                Vector3 point = ray.GetPoint(Camera.main.transform.position.y - 1);
                                cx = (int)(point.x + .2f);
                                cz = (int)(point.z + .2f);
                                CurrentLevel.current_trap_type = id.type;
                                is_round = false;
                                created = true;
                            } else if (hit.collider.CompareTag("Player")) {
                                roundInstance = PlayerInit.player;
                                is_move = true;
                                created = false;
                            } else if (hit.collider.CompareTag("Finish")) {
                                roundInstance = PlayerInit.goal;
                                is_move = true;
                                created = false;
                            } else if (hit.collider.CompareTag("Key")) {
                                roundInstance = PlayerInit.getKey(hit.collider.gameObject);
                                is_move = true;
                                created = false;
                            } else if (hit.collider.CompareTag("DoorX")) {
                                roundInstance = PlayerInit.getDoorX(hit.collider.gameObject);
                                is_move = true;
                                created = false;
                            } else if (hit.collider.CompareTag("DoorY")) {
                                roundInstance = PlayerInit.getDoorY(hit.collider.gameObject);
                                is_move = true;
                                created = false;
                            } else {
                                // Any other hit places a new round: type 1 calls makeSingle, 2
                                // calls negetiveRotationRound, 3 calls both, and any other type
                                // leaves the clone unchanged.
                                roundInstance = Instantiate(round);
                                CurrentLevel.current_round_type = CurrentLevel.temp_round_type;
                                switch (CurrentLevel.current_round_type) {
                                    case 1:
                                        roundInstance.GetComponent<ID>().makeSingle();
                                        break;
                                    case 2:
                                        roundInstance.GetComponent<ID>().negetiveRotationRound();
                                        break;
                                    case 3:
                                        roundInstance.GetComponent<ID>().makeSingle();
                                        roundInstance.GetComponent<ID>().negetiveRotationRound();
                                        break;
                                }
                                Vector3 point = ray.GetPoint(Camera.main.transform.position.y - 1);
                                cx = (int)(point.x + .5f);
                                cz = (int)(point.z + .5f);
                                created = true;
                            }
                            

                            
                        }
                    }
                    action = true;
                }
                if (is_move) {
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    Vector3 point = ray.GetPoint(Camera.main.transform.position.y - 1);
                    // Truncation keeps the object on whole-number x and z, with y at 0.
                    roundInstance.transform.position = new Vector3((int)point.x, 0, (int)point.z);
                }

            } else {
                // The cell is the position plus .5, truncated, so float values just below an
                // integer still land on it: 3.9999 and 4.0 both give 4. The ID receives this cell
                // and the type saved when the object was picked or created.
                if (created) {
                    created = false;
                    ID id = roundInstance.GetComponent<ID>();
                    int x = (int)(roundInstance.transform.position.x + .5f);
                    int y = (int)(roundInstance.transform.position.z + .5f);
                       
                    id.x = x;
                    id.y = y;
                    if (is_round) {
                        id.type = CurrentLevel.current_round_type;
                        CurrentLevel.AddRound(x, y);
                    } else {
                        id.type = CurrentLevel.current_trap_type;
                        CurrentLevel.AddTrap(x, y);
                    }
                }
                // Resets so the next press starts in round mode with a fresh pick.
                is_move = false;
                is_round = true;
                action = false;
            }
        }
    }

    /// <summary>
    /// Turning on shows only the round panel; turning off hides just that panel.
    /// </summary>
    public void ToggleRound() {
        is_on = !is_on;
        if (is_on) {
            panelMove.SetActive(false);
            panelZoom.SetActive(false);
            panelTrap.SetActive(false);
            panelRound.SetActive(true);
            panelPlayer.SetActive(false);
            button.image.sprite = on;
        } else {
            panelRound.SetActive(false);
            button.image.sprite = off;
        }
    }

    /// <summary>
    /// Unlike ToggleRound, this leaves every panel untouched.
    /// </summary>
    public void SetRound(bool round) {
        is_on = round;
        if (is_on) {
            button.image.sprite = on;
        } else {
            button.image.sprite = off;
        }
    }
}
