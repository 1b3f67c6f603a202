/*
 * Reacts to colliders tagged Key or Finish entering this object's trigger contact. A key restarts
 * the pickup sound and hands the key to the WallInitialyze on the "WallNet" object, which updates
 * the doors. The finish records the clock time and plays the win sound. It then opens the complete
 * window on the last level or the finish window otherwise, advances the level and saves progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnCollision : MonoBehaviour {

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("Key")) {
            GameObject audio = GameObject.FindGameObjectWithTag("Audio");
            AudioSource sound = audio.GetComponent<AudioSource>();
            // Stopping first means a second pickup while the sound is playing restarts it from the
            // beginning.
            if (sound.isPlaying) {
                sound.Stop();
            }
            sound.Play();
            GameObject.FindGameObjectWithTag("WallNet").GetComponent<WallInitialyze>().InsertKey(other.gameObject);
        } else if (other.gameObject.CompareTag("Finish")) {
            // Turning off every collider on the finish stops later trigger calls from adding the
            // time and advancing the level a second time.
            foreach (Collider c in other.gameObject.GetComponents<Collider>()) {
                c.enabled = false;
            }
            GameConfiguration.addTime(Clock.getTime());
            Clock.destroy();
            GameObject audio = GameObject.FindGameObjectWithTag("AudioWin");
            AudioSource sound = audio.GetComponent<AudioSource>();
            sound.Play();
            // && binds tighter than ||, so this reads: built-in mode on the last built-in index,
            // or custom mode on the last custom index.
            if (GameConfiguration.game_level == Levels.LEVELS_NAMES.Length - 1 && GameConfiguration.is_build
                || GameConfiguration.game_level == Levels.custom_level_names.Length - 1 && !GameConfiguration.is_build) {
                GameObject window = GameObject.FindGameObjectWithTag("CompleteWindow");
                window.transform.GetChild(0).gameObject.SetActive(true);
                Animator anim = window.transform.GetChild(0).gameObject.GetComponent<Animator>();
                anim.SetTrigger("open");
                GameObject.FindGameObjectWithTag("PauseButton").SetActive(false);
                GameObject cam = GameObject.FindGameObjectWithTag("CameraR");
                if (cam != null) {
                    cam.transform.GetChild(0).gameObject.SetActive(false);
                }
            } else {
                GameObject cam = GameObject.FindGameObjectWithTag("CameraR");
                if (cam != null) {
                    cam.transform.GetChild(0).gameObject.SetActive(false);
                }
                GameObject window = GameObject.FindGameObjectWithTag("FinishWindow");
                window.transform.GetChild(0).gameObject.SetActive(true);
                Animator anim = window.transform.GetChild(0).gameObject.GetComponent<Animator>();
                anim.SetTrigger("open");
                foreach(Transform obj in window.transform) {
                    obj.gameObject.SetActive(true);
                }
                // Only this branch advances the level, so the new index is at most the last valid
                // one. In built-in mode it also marks that level in level_mask.
                GameConfiguration.game_level++;
                if (GameConfiguration.is_build) {
                    GameConfiguration.level_mask[GameConfiguration.game_level] = true;
                }
                GameObject.FindGameObjectWithTag("PauseButton").SetActive(false);
            }
            // Runs in both branches, so progress is saved whether or not this was the last level.
            GameConfiguration.SaveLevels();
        }
    }
}
