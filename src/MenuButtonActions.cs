/*
 * Carries out menu button actions: loading a scene by build index, starting the fade on quit, and
 * restarting the current level by decoding it again and reloading scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MenuButtonActions : MonoBehaviour {
    public void startGame(int scene) {
        // Time scale carries over across scene loads, so it is reset from a paused 0 before
        // loading.
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
    }
    public void quit() {
        GameConfiguration.NEXT_SCENE = -1;
        Animator a = GameObject.FindGameObjectWithTag("FadeImage").GetComponent<Animator>();
        a.SetTrigger("close");
    }
    public void Restart() {
        if (GameConfiguration.is_build) {
            CurrentLevel.init(0, 0, Levels.LEVELS_NAMES[GameConfiguration.game_level]);
            CurrentLevel.DecodeBuild(Levels.LEVELS_NAMES[GameConfiguration.game_level]);
            Time.timeScale = 1;
            SceneManager.LoadScene(1);
        } else {
            string name = Levels.custom_level_names[GameConfiguration.game_level];
            CurrentLevel.init(0, 0, name);
            CurrentLevel.Decode(name);
            Time.timeScale = 1;
            SceneManager.LoadScene(1);
        }
    }
    
}
