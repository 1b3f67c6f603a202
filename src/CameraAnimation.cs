/*
 * Orbits the camera around the point (17, 17) at a fixed height and radius, advancing 5 degrees
 * per second, while its yaw turns 5 degrees per second the opposite way under a fixed 33 degree
 * tilt.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour {
    

    float l;
    float x, y, z;
    private float xangle = 33;
    float angle;
    private float INCREMENT_ANGLE = 5;
    float incr;
    float cameraAngle;
    float cx, cz;

    // Use this for initialization
    void Start()
    {        
        cx = 17;
        cz= 17;
        x = transform.position.x - cx;
        y = transform.position.y;
        z = transform.position.z - cz;        
        // Radius and start angle about the orbit centre are taken once from the placed position.
        l = Mathf.Sqrt(x * x + z * z);
        angle = Mathf.Atan2(z, x);
        cameraAngle = angle * 180 / Mathf.PI;
        incr = (INCREMENT_ANGLE * Mathf.PI) / 180;
    }
	
	// Update is called once per frame
	void Update () {
        angle += incr * Time.deltaTime;
        cameraAngle -= INCREMENT_ANGLE*Time.deltaTime;
        transform.position = new Vector3(cx+l*Mathf.Cos(angle), y, cz+l*Mathf.Sin(angle));
        transform.eulerAngles = new Vector3(xangle, cameraAngle, 0);
    }
    
}
