/*
 * Drives the in-game sound and map buttons. Each press flips a local flag, swaps the button
 * sprite, and either stops or starts the audio or hides or shows one of two top cameras chosen by
 * difficulty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour {
    public Button map_button, audio_button;
    public AudioSource audio;
    public Camera top1, top2;
    public Sprite audio_on, audio_off, camera_on, camera_off;
    private bool easy;
    /// <summary>
    /// Both start true, so the first press of each button stops the audio or hides the camera.
    /// </summary>
    private bool current_audio_stat = true, current_camera_stat = true;
    // Start is called before the first frame update
    void Start() {
        // hard_level 0 selects top1 and 1 selects top2. Any other value hides the map button and
        // leaves easy false, so ToggleCamera would act on top2.
        if (GameConfiguration.hard_level == 0) {
            easy = true;
        }else if (GameConfiguration.hard_level == 1) {
            easy = false;
        } else {
            map_button.gameObject.SetActive(false);
        }
    }
    public void ToggleSound() {
        if (current_audio_stat) {
            audio.Stop();
            audio_button.image.sprite = audio_off;
        } else {
            audio.Play();
            audio_button.image.sprite = audio_on;
        }
        current_audio_stat = !current_audio_stat;
    }
    public void ToggleCamera() {
        if (current_camera_stat) {
            if (easy) {
                top1.gameObject.SetActive(false);
            } else {
                top2.gameObject.SetActive(false);
            }
            map_button.image.sprite = camera_off;
        } else {
            if (easy) {
                top1.gameObject.SetActive(true);
            } else {
                top2.gameObject.SetActive(true);
            }
            map_button.image.sprite = camera_on;
        }
        current_camera_stat = !current_camera_stat;
    }         
}
