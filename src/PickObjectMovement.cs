using UnityEngine;

public class PickObjectMovement : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        // Scaling by deltaTime keeps the spin in degrees per second whatever the frame rate.
        transform.Rotate(new Vector3(15, 30, 45) * Time.deltaTime);
    }
}
