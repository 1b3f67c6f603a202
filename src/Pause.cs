/*
 * Freezes game time by setting the time scale to zero when its animator state is entered.
 */
using UnityEngine;

public class Pause : StateMachineBehaviour {

    

    override public void OnStateEnter(Animator animator,
        AnimatorStateInfo stateInfo, int layerIndex)

    {
        Time.timeScale = 0;
      
    }

    
}
