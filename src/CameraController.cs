/*
 * Keeps the camera at an offset from the player and swings that offset horizontally around the
 * player from the drag position of the camera touch area. InitiatePosition records a baseline: the
 * offset's radius and angle, the camera's Euler angles and the drag x. FixedUpdate rotates
 * relative to that baseline, and LateUpdate places the camera after the player has moved. While
 * the area is released and gravity is on, an AnimState value driven by the player's sideways
 * acceleration shifts the baseline, so the view keeps turning.
 */
using System;
using UnityEngine;


public class CameraController : MonoBehaviour
{   
    public GameObject player;
    
    private float camera_sense;
    private Vector3 offset;
    private float x, y, z;
    private float l;
    private float delta_angleX;
    private float angleY;
    private float X, Y, Z;
    private float MousePositionX;
    private float rotation_sense;
    public static bool resume = false;
    private float movement_off;
    private AnimState state;
    private bool is_clicked;

    void Start()
    {
        Time.timeScale = 1.0f;
        
        rotation_sense = GameConfiguration.rotation*60;
        camera_sense = GameConfiguration.camera_sense / 2;
        offset = transform.position - player.transform.position;
        state = new AnimState();
        InitiatePosition();

    }

    void FixedUpdate()
    {
        if (CameraMovement.IS_PRESSED || resume)
        {
            // A new press, or the static resume flag, retakes the baseline so the view does not
            // jump to the new touch point.
            if( !is_clicked || resume)
            {
                InitiatePosition();
                is_clicked = true;
                resume = false;
            }            
            state.update(Time.deltaTime, PlayerController.acceleration.x * rotation_sense);
        }else
        {            
            if(GameConfiguration.gravity) movement_off -= state.update(Time.deltaTime, PlayerController.acceleration.x * rotation_sense);
            is_clicked = false;
        }

        RotateAt(CameraMovement.position.x);
        
    }
    
   


    void LateUpdate()
    {
        transform.position = player.transform.position + offset;
    }

    public void RotateAt(float move)
    {
        // Example: a drag 10 units right of the baseline with camera_sense 1 adds 10 degrees of
        // yaw and lowers the offset angle by 10 degrees in radians.
        delta_angleX = (move - (MousePositionX + movement_off)) * camera_sense;        
        transform.localEulerAngles  = new Vector3(X, Y + delta_angleX, Z);
        delta_angleX = angleY - delta_angleX * (float)(Math.PI / 180);
        offset = new Vector3(l * Mathf.Cos(delta_angleX), y, l * Mathf.Sin(delta_angleX));
          
        
        
    }

   
    public void InitiatePosition()
    {
        x = offset.x;
        y = offset.y;
        z = offset.z;
        l = Mathf.Sqrt(x * x + z * z);
        angleY = Mathf.Atan2(z, x);

        X = transform.localEulerAngles.x;
        Y = transform.localEulerAngles.y;
        Z = transform.localEulerAngles.z;

        MousePositionX = CameraMovement.position.x;
        movement_off = 0;
    }

    public void OnApplicationPause(bool pause)
    {
        InitiatePosition();
    }
}
