/*
 * Wall editing tool: while is_on is set, each new press on a Wall-tagged object flips it between
 * raised and lowered and records the result in CurrentLevel's wall grids. is_on is static, so all
 * instances share the mode, and ToggleWall and SetWall also update the button sprite.
 */
using UnityEngine.UI;
using UnityEngine;

public class UnitBehaveir : MonoBehaviour
{

    public Button button;
    public Sprite on;
    public Sprite off;

    public static bool is_on = false;

    private bool action = false;

    private float x;
    private float y;
    private float z;

    private bool result;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // action is set on every press, even with the tool off, so switching the tool on in the
        // middle of a press does nothing until the next press.
        if (Input.GetMouseButton(0))
        {
            if (!action && is_on)
            {
                if (!CameraEgle.IsBelong(Input.mousePosition))
                {
                    RaycastHit hit;
                    if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                    {
                        if (hit.collider.CompareTag("Wall"))
                        {
                            GameObject go = hit.collider.gameObject;
                            x = go.transform.position.x;
                            y = go.transform.position.y;
                            z = go.transform.position.z;
                            // A wall above 0.5 counts as raised and drops to -0.25; otherwise it
                            // rises to 0.75. result is true when the wall is now up.
                            if (go.transform.position.y > 0.5)
                            {
                                go.transform.position = new Vector3(x, -0.25f, z);
                                result = false;
                            }
                            else
                            {
                                go.transform.position = new Vector3(x, 0.75f, z);
                                result = true;
                            }

                            // Walls turned more than 10 degrees about y go into wallX indexed [z,
                            // x], and all others go into wallY indexed [x, z]. Adding 0.6 and then
                            // truncating rounds half-unit positions up, so a turned wall at x 2, z
                            // 3.5 writes wallX[3, 2].
                            if (go.transform.eulerAngles.y > 10)
                            {
                                CurrentLevel.wallX[(int)(z + 0.6f) - 1, (int)(x + 0.6f)] = result;
                            }
                            else
                            {
                                CurrentLevel.wallY[(int)(x + 0.6f) - 1, (int)(z + 0.6f)] = result;
                            }

                        }

                    }
                }
            }
            action = true;
        }
        else
        {
            action = false;
        }
    }

    public void ToggleWall()
    {
        is_on = !is_on;

        if (is_on)
        {
            button.image.sprite = on;
        }
        else
        {
            button.image.sprite = off;
        }

    }

    public void SetWall(bool wall)
    {
        is_on = wall;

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
