/*
 * Picks cameras by GameConfiguration.hard_level: 0 hides medium, 1 hides this one, 2 hides both;
 * other values keep both.
 */
using UnityEngine;

public class TopCamera : MonoBehaviour
{
    public Camera medium;
    // Start is called before the first frame update
    void Start()
    {
        if (GameConfiguration.hard_level == 0) {
            this.medium.gameObject.SetActive(false);
        } else if (GameConfiguration.hard_level == 1) {
            this.gameObject.SetActive(false);
        } else if (GameConfiguration.hard_level == 2) {
            this.gameObject.SetActive(false);
            this.medium.gameObject.SetActive(false);
        }
    }

}
