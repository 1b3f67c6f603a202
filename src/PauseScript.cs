/*
 * Hides or restores the overlay camera under "CameraR", the optional left panel and the pause
 * button, and sets time scale for pausing and resuming.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseScript : MonoBehaviour {
    public GameObject left, pause_button;
    public void pause() {
        GameObject cam = GameObject.FindGameObjectWithTag("CameraR");
        if(cam != null) {
            cam.transform.GetChild(0).gameObject.SetActive(false);
        }        
        if (left != null) {
            left.SetActive(false);
        }
        pause_button.SetActive(false);
    }
    public void resume() {
        GameObject cam = GameObject.FindGameObjectWithTag("CameraR");
        if (cam != null) {
            cam.transform.GetChild(0).gameObject.SetActive(true);
        }
        CameraController.resume = true;
        Time.timeScale = 1;
        if (left != null) {
            left.SetActive(true);
        }
        pause_button.SetActive(true);
    }
    /// <summary>
    /// Sets time scale to 0 at once and again after the first wait. WaitForSeconds counts scaled
    /// time, so each wait ends only after something, such as resume, raises the scale above zero.
    /// </summary>
    public IEnumerator stopTime() {
        Time.timeScale = 0;
        WaitForSeconds wait = new WaitForSeconds(1);
        for(int i = 0; i < 2; i++) {
            if (i == 1) {
                Time.timeScale = 0;
            }
            yield return wait;
        }
    }
}
