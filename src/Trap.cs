using UnityEngine;

/// <summary>
/// Spins the object around its X axis at speed degrees per second.
/// </summary>
public class Trap : MonoBehaviour {
    public int speed = 120;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(new Vector3(speed * Time.deltaTime, 0, 0));
	}
}
