using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Placeholder with no behaviour yet.
/// </summary>
public class ButtonSelection : MonoBehaviour {

 

    // Use this for initialization
    void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
	   
	}
}
