using UnityEngine;

/// <summary>
/// Placeholder with no behaviour yet.
/// </summary>
public class KeyAnim : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	   
	}
}
