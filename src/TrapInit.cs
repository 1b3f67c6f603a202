/*
 * While this tool is switched on, each frame the left button is held casts a ray from the pointer
 * and logs a debug line for any hit not tagged Ground. ToggleTrap and SetTrap switch that mode and
 * swap the button sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapInit : MonoBehaviour {
    public Button button;
    public Sprite on;
    public Sprite off;

    private bool is_on;
    private Ray ray;
    private RaycastHit hit;
    private int i;
    // Update is called once per frame
    void Update() {
        if (is_on) {
            if (Input.GetMouseButton(0)) {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit)) {
                    if (!hit.collider.CompareTag("Ground")) {
                        Debug.Log("Found: " + i);
                    }
                }
            }
        }
    }

    public void ToggleTrap() {
        is_on = !is_on;
        if (is_on) {
            button.image.sprite = on;
        } else {
            button.image.sprite = off;
        }
    }

    public void SetTrap(bool trap) {
        is_on = trap;
        if (is_on) {
            button.image.sprite = on;
        } else {
            button.image.sprite = off;
        }
    }
}
