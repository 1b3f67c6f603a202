/*
 * On entering this animator state, loads the scene whose build index is
 * GameConfiguration.NEXT_SCENE, or ends the process when it is -1.
 */
using UnityEngine;

public class StartNew : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (GameConfiguration.NEXT_SCENE != -1) {
            UnityEngine.SceneManagement.SceneManager.LoadScene(GameConfiguration.NEXT_SCENE);
        } else {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
    }
}
