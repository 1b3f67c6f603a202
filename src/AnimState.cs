/*
 * Eases a value toward a target. Each step moves it by the square root of the gap times 6, scaled
 * by the step time, and returns the new value times the step time.
 */
using UnityEngine;

public class AnimState {
    
    private float target_force = 0f;
    private float force = 0f;
    private float rate = 6f;

    public float update(float deltaTime,float target)
    {
        target_force = target;
        if(force < target)
        {
            force += p(target - force) * deltaTime;
        }else
        {
            force -= p(target - force) * deltaTime;
        }
        return force* deltaTime;
    }

    public float p(float f)
    {
        if(f > 0)
        {
            return Mathf.Pow(f, 0.5f) * rate;
        }
        return Mathf.Pow(-f, 0.5f) * rate;   
    }
    
    
	
}
