/*
 * Drives an editor camera and its toolbar. While move mode is on, holding the left mouse button
 * pans the camera over the ground opposite to the pointer, scaled by a slider-set sensitivity. The
 * toggle methods show or hide panels and swap button sprites. Start copies three UI images into
 * static fields, so the static IsBelong can tell through their Dimension components whether a
 * screen point lies over the left, right or pause image. These statics stay unset until Start
 * runs.
 */
using UnityEngine;

public class CameraEgle : MonoBehaviour
{
    public Camera cmr;

    public UnityEngine.UI.Slider slider;
    public UnityEngine.UI.Button move_button;
    public UnityEngine.UI.Button zoom_button, player_button;
    public Sprite on;
    public Sprite off;

    public UnityEngine.UI.Image left;
    public UnityEngine.UI.Image right;
    public UnityEngine.UI.Image  pause_button;
    public static UnityEngine.UI.Image leftIns, rightIns, pause;

    public GameObject panelMove;
    public GameObject panelZoom;
    public GameObject panelRound;
    public GameObject panelTrap;
    public GameObject panelPlayer;

    private float X;
    private float Z;
    private float Y;
    private float tx;
    private float tz;

    private bool is_move = true;
    private bool is_zoom = true;

    bool action;
    public float sensitivity = 0.1f;


    void Start()
    {
        // The camera starts 6 units up, centred over the edit area whose size GameConfiguration
        // holds.
        transform.position = new Vector3(GameConfiguration.edit_window_x / 2, 6, GameConfiguration.edit_window_y / 2);
        // The slider shows sensitivity times 1000, so the default 0.1 appears as 100.
        slider.value = sensitivity * 1000;
        leftIns = left;
        rightIns = right;
        pause = pause_button;

    }

    void Update()
    {

        if (Input.GetMouseButton(0) && is_move)
        {
            // Camera and pointer positions are captured once per press. Each later frame offsets
            // from this anchor, so the pan follows the total drag, not per-frame steps.
            if (!action)
            {
                X = cmr.gameObject.transform.position.x;
                Z = cmr.gameObject.transform.position.z;
                Y = cmr.gameObject.transform.position.y;

                tx = Input.mousePosition.x;
                tz = Input.mousePosition.y;
                 action = true;
            }
            // Example: dragging 100 pixels right with sensitivity 0.1 puts the camera 10 units
            // left of its position at the press, with height unchanged.
            cmr.transform.position = new Vector3(X - (Input.mousePosition.x - tx) * sensitivity, cmr.transform.position.y, Z - (Input.mousePosition.y - tz) * sensitivity);

        }
        else
        {
            action = false;
        }



    }

    public void ToggleMove()
    {
        // Turning move mode on closes every other panel.
        is_move = !is_move;
        if (is_move)
        {
            panelMove.SetActive(true);

            panelZoom.SetActive(false);
            panelTrap.SetActive(false);
            panelRound.SetActive(false);
            panelPlayer.SetActive(false);
            move_button.image.sprite = on;
        }
        else
        {
            panelMove.SetActive(false);
            move_button.image.sprite = off;
        }
    }
    public void ToggleZoom()
    {
        is_zoom = !is_zoom;
        if (is_zoom)
        {
            panelMove.SetActive(false);
            panelZoom.SetActive(true);
            panelTrap.SetActive(false);
            panelRound.SetActive(false);
            panelPlayer.SetActive(false);
            zoom_button.image.sprite = on;
            // Closing the move panel also ends move mode, so dragging no longer pans.
            is_move = false;
            move_button.image.sprite = off;
        }
        else
        {
            panelZoom.SetActive(false);
            zoom_button.image.sprite = off;
        }
    }

    public void OnChangeSensitivity()
    {
        sensitivity = slider.value / 1000;
    }


    public static bool IsBelong(Vector3 point)
    {
        bool left_pressed = leftIns.GetComponent<Dimension>().IsBelongs(point);
        bool right_pressed = rightIns.GetComponent<Dimension>().IsBelongs(point);
        bool pause_pressed = pause.GetComponent<Dimension>().IsBelongs(point);
        return left_pressed || right_pressed || pause_pressed;
    }
}
