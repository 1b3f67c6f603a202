/*
 * Pushes a Rigidbody each physics step, using either smoothed device tilt or a touch position;
 * GameConfiguration.gravity picks which one at Start. Start must seed the smoothing queue and bind
 * the delegate before FixedUpdate runs. FixedUpdate then rotates the input by the camera's yaw and
 * applies it as a force.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {
    
    public Camera cmr;
    private float acce_forceX;
    private float acce_forceY;
    private float touch_force;
    private Rigidbody rb;
    private int count;
    public int filter_length = 3;    
    /// <summary>
    /// Holds filter_length samples; each Acceleration call adds one and drops one, so the length
    /// stays fixed.
    /// </summary>
    private Queue<Vector3> filterDataQueue = new Queue<Vector3>();
    float AccelerometerUpdateInterval = 1.0f / 60.0f;
    float LowPassKernelWidthInSeconds = 1.0f;
    float LowPassFilterFactor = 1.0f / 60.0f;
    Vector3 lowPassValue = Vector3.zero;
    private float ground_distance;
    public static Vector3 acceleration;

    private delegate Vector3 Move();
    private Move GetMove;

    void Start() {
        for (int i = 0; i < this.filter_length; i++) {
            filterDataQueue.Enqueue(Input.acceleration);
        }
        acceleration = new Vector3();
        this.rb = GetComponentInChildren<Rigidbody>();
        
        // Configured strengths are halved, so a setting of 10 scales the calibrated tilt by 5.
        acce_forceX = GameConfiguration.accelerationX / 2.0f;
        acce_forceY = GameConfiguration.accelerationY / 2.0f;
        touch_force = GameConfiguration.touch_sense;

        count = 0;
        setCount();

        if (GameConfiguration.gravity) {
            GetMove = delegate { return GetGravityMove(); };
        } else {
             GetMove = delegate { return GetButtonMove(); };
        }                
    }
    
    void FixedUpdate() {
        float Ydegree, tempX, tempY;
        Ydegree = this.cmr.transform.eulerAngles.y * Mathf.PI / 180.0f;
        acceleration = GetMove();
        // Rotates the input by camera yaw: at 90 degrees, tempX = acceleration.y and tempY =
        // -acceleration.x, so forward tilt pushes along world +X.
        tempX = acceleration.y * Mathf.Sin(Ydegree) + acceleration.x * Mathf.Cos(Ydegree);
        tempY = acceleration.y * Mathf.Cos(Ydegree) - acceleration.x * Mathf.Sin(Ydegree);
        this.rb.AddForce(new Vector3(tempX, 0f, tempY));
    }

    void setCount() {
    }

    bool IsGrounded() {
        return Physics.Raycast(transform.position, -Vector3.up, 0.5f); 
    }

    /// <summary>
    /// Moving average: with filter_length 3 and samples a, b, c, a new sample d replaces a and the
    /// result is (b + c + d) / 3.
    /// </summary>
    Vector3 Acceleration() {
        filterDataQueue.Enqueue(Input.acceleration);
        filterDataQueue.Dequeue();
        Vector3 temp = Vector3.zero;
        foreach (var item in filterDataQueue) {
            temp += item;
        }
        temp /= filter_length;
        
        // Calibration is subtracted before scaling; z passes through unscaled, and FixedUpdate
        // ignores it.
        return new Vector3((temp.x - GameConfiguration.calibrateX) * acce_forceX, (temp.y - GameConfiguration.calibrateY) * acce_forceY, temp.z);
    }

    public Vector3 GetGravityMove() {
        return Acceleration();
    }

    public Vector3 GetButtonMove() {
        return new Vector3(PlayerMovement.position.x * touch_force, PlayerMovement.position.y * touch_force, 0);
    }
}
