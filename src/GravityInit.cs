/*
 * Sets the gravity toggle to match GameConfiguration.gravity once, when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;
public class GravityInit : MonoBehaviour {
    public Toggle gravity;
    void Start() {
        if (GameConfiguration.gravity) {
            gravity.isOn = true;
        } else {
            gravity.isOn = false;
        }
        
    }
}
