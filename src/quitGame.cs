/*
 * Loads the scene at build index 0 as soon as its animator state is entered. Leaving the state
 * does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class quitGame : StateMachineBehaviour {
    
   override public void OnStateEnter(Animator animator,
       AnimatorStateInfo stateInfo, int layerIndex)
   {
        SceneManager.LoadScene(0);
   }

   override public void OnStateExit(Animator animator,
       AnimatorStateInfo stateInfo, int layerIndex)
   {
      
   }
}
