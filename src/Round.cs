using UnityEngine;

/// <summary>
/// Spins the object around its Y axis at value degrees per second.
/// </summary>
public class Round : MonoBehaviour {

    // Use this for initialization
    public int value = 30;
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {
        
        transform.Rotate(new Vector3(0, value * Time.deltaTime, 0));
    }
}
