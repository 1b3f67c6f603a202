/*
 * Edit-mode tool that, while is_on is set, places, lifts, deletes and drags grid objects with the
 * primary pointer. On the first frame of a press it casts one ray: a hit on a trap or round lifts
 * it out of CurrentLevel, and a hit on the player, goal, a key or a door grabs it for moving only.
 * A hit on anything else spawns a new trap. While the press lasts, the grabbed object follows the
 * pointer in whole-unit steps. On release, a trap or round gets its cell and type written into its
 * ID and is registered with CurrentLevel again.
 */
using UnityEngine.UI;
using UnityEngine;

public class TrapInitialyze : MonoBehaviour
{

    public Button button;
    public Sprite on;
    public Sprite off;
    public GameObject trap;

    /// <summary>
    /// is_on turns the tool on. action marks a press that has already been handled, so the ray is
    /// cast once per press rather than on every held frame.
    /// </summary>
    private bool is_on = false;
    private bool action = false;
    /// <summary>
    /// True when release must register the object with CurrentLevel; objects that are only moved
    /// leave it false.
    /// </summary>
    private bool created;
    private bool is_move;
    private Ray ray;
    private RaycastHit hit;
    private GameObject trapInstance;
    private float cx;
    private float cz;
    /// <summary>
    /// When false, clicking a placed trap deletes it instead of lifting it.
    /// </summary>
    public static bool move = true;
    public GameObject panelMove;
    public GameObject panelZoom;
    public GameObject panelRound;
    public GameObject panelTrap;
    public GameObject panelPlayer;
    /// <summary>
    /// Chooses AddTrap or AddRound on release, and is reset to true after every release.
    /// </summary>
    private bool is_trap = true;

    // Update is called once per frame
    void Update()
    {
        if (is_on)
        {
            if (Input.GetMouseButton(0))
            {
                if (!action)
                {
                    // A press where CameraEgle.IsBelong returns true does nothing, but action is
                    // still set, so that press stays ignored until it is released.
                    if (!CameraEgle.IsBelong(Input.mousePosition))
                    {
                        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                        {
                            is_move = true;

                            if (hit.collider.CompareTag("Trap"))
                            {
                                UnitXX unit = hit.collider.gameObject.GetComponent<UnitXX>();
                                ID id = unit.parent.GetComponent<ID>();
                                // The trap leaves CurrentLevel's record first. If it is lifted, it
                                // is added back at the drop cell on release; if it is deleted, it
                                // stays out.
                                CurrentLevel.RemoveTrap(id.x, id.y);
                                if (move)
                                {
                                    trapInstance = unit.parent;

                                    // Takes the point along the pointer ray at a distance equal to
                                    // the camera height minus one.
                                    Vector3 point = Camera.main.ScreenPointToRay(Input.mousePosition).GetPoint(Camera.main.transform.position.y - 1);

                                    cx = (int)(point.x + 0.2f);
                                    cz = (int)(point.z + 0.2f);

                                    // Kept so that release can give the ID its type back.
                                    CurrentLevel.current_trap_type = id.type;
                                    created = true;
                                }
                                else
                                {
                                    // When deleting, nothing follows the pointer and created stays
                                    // false, so nothing is registered on release.
                                    is_move = false;
                                    unit.delete();
                                }
                            }
                            else if (hit.collider.CompareTag("Round"))
                            {
                                UnitXX unit = hit.collider.gameObject.GetComponent<UnitXX>();
                                ID id = unit.parent.GetComponent<ID>();
                                // Rounds have no delete path here; they are always lifted, and
                                // setting is_trap to false sends the release to AddRound.
                                CurrentLevel.RemoveRound(id.x, id.y);

                                Debug.Log("From trap.round");
                                trapInstance = unit.parent;

                                Vector3 point = Camera.main.ScreenPointToRay(Input.mousePosition).GetPoint(Camera.main.transform.position.y - 1);

                                cx = (int)(point.x + 0.1f);
                                cz = (int)(point.z + 0.1f);

                                CurrentLevel.current_round_type = id.type;
                                is_trap = false;
                                created = true;

                            }
                            else if (hit.collider.CompareTag("Player"))
                            {
                                // The player, goal, keys and doors are only moved, and this code
                                // does not tell CurrentLevel about their new cell.
                                trapInstance = PlayerInit.player;
                                is_move = true;
                                created = false;
                            }
                            else if (hit.collider.CompareTag("Finish"))
                            {
                                trapInstance = PlayerInit.goal;
                                is_move = true;
                                created = false;
                            }
                            else if (hit.collider.CompareTag("Key"))
                            {
                                trapInstance = PlayerInit.getKey(hit.collider.gameObject);
                                is_move = true;
                                created = false;
                            }
                            else if (hit.collider.CompareTag("DoorX"))
                            {
                                trapInstance = PlayerInit.getDoorX(hit.collider.gameObject);
                                is_move = true;
                                created = false;
                            }
                            else if (hit.collider.CompareTag("DoorY"))
                            {
                                trapInstance = PlayerInit.getDoorY(hit.collider.gameObject);
                                is_move = true;
                                created = false;
                            }
                            else
                            {
                                trapInstance = Instantiate(trap);
                                // A new trap takes the type chosen beforehand in temp_trap_type.
                                CurrentLevel.current_trap_type = CurrentLevel.temp_trap_type;

                                // Types 1 and 2 each apply one ID adjustment and type 3 applies
                                // both; any other type leaves the prefab as it is.
                                switch (CurrentLevel.current_trap_type)
                                {
                                    case 1:
                                        trapInstance.GetComponent<ID>().rotate();
                                        break;
                                    case 2:
                                        trapInstance.GetComponent<ID>().negetiveRotationTrap();
                                        break;
                                    case 3:
                                        trapInstance.GetComponent<ID>().rotate();
                                        trapInstance.GetComponent<ID>().negetiveRotationTrap();
                                        break;
                                }

                                Vector3 point = Camera.main.ScreenPointToRay(Input.mousePosition).GetPoint(Camera.main.transform.position.y - 1);

                                cx = (int)point.x;
                                cz = (int)(point.z + 0.5f);

                                created = true;
                            }
                        }
                    }
                    action = true;
                }

                // Casting to int truncates toward zero, so a point at x 3.7 puts the object at 3
                // and one at -0.4 puts it at 0; the height is fixed at 0.
                if (is_move)
                {
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    Vector3 point = ray.GetPoint(Camera.main.transform.position.y - 1);
                    trapInstance.transform.position = new Vector3((int)point.x, 0, (int)point.z);
                }

            }
            else
            {
                // On release after a placement or a lift, the object's cell goes into its ID and
                // into its CurrentLevel entry.
                if (created)
                {
                    created = false;
                    ID id = trapInstance.GetComponent<ID>();

                    // Adding 0.1 before truncating keeps a value stored just under a whole number,
                    // such as 2.99, on cell 3.
                    int cx = (int)(trapInstance.transform.position.x + 0.1f);
                    int cz = (int)(trapInstance.transform.position.z + 0.1f);

                    id.x = cx;
                    id.y = cz;
                    if (is_trap)
                    {
                        id.type = CurrentLevel.current_trap_type;
                        CurrentLevel.AddTrap(cx, cz);
                    }
                    else
                    {
                        id.type = CurrentLevel.current_round_type;
                        CurrentLevel.AddRound(cx, cz);
                    }

                }
                // Every release clears the press state, whether or not anything was grabbed.
                created = false;
                is_move = false;
                is_trap = true;
                action = false;
            }
        }
    }

    /// <summary>
    /// Turning the tool on shows only the trap panel and hides the move, zoom, round and player
    /// panels; turning it off hides just the trap panel.
    /// </summary>
    public void ToggleTrap()
    {
        is_on = !is_on;

        if (is_on)
        {
            panelMove.SetActive(false);
            panelZoom.SetActive(false);
            panelTrap.SetActive(true);
            panelRound.SetActive(false);
            panelPlayer.SetActive(false);
            button.image.sprite = on;
        }
        else
        {
            panelTrap.SetActive(false);
            button.image.sprite = off;
        }
    }

    /// <summary>
    /// Sets the mode without touching the panels.
    /// </summary>
    public void SetTrap(bool trap)
    {
        is_on = trap;

        if (is_on)
        {
            button.image.sprite = on;
        }
        else
        {
            button.image.sprite = off;
        }
    }

}
