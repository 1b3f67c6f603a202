/*
 * Shows a short message on a shared toast object found by the "Toast" tag, tinted green when
 * positive and red otherwise, then closes it after a delay. Showing again restarts the timer
 * because earlier hide coroutines are stopped first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    public static void Show(string text) {
        GameObject toast = GameObject.FindGameObjectWithTag("Toast");
        toast.GetComponent<Toast>().ShowToast(text, false);
    }

    public static void ShowPositive(string text) {
        GameObject toast = GameObject.FindGameObjectWithTag("Toast");
        toast.GetComponent<Toast>().ShowToast(text, true);
    }

    public void ShowToast(string text, bool positive) {
        // Expects the panel as the first child, with its background image at child 0 and its text
        // at child 1.
        GameObject toast = this.transform.GetChild(0).gameObject;
        toast.transform.GetChild(1).GetComponent<Text>().text = text;
        Animator animator = toast.gameObject.GetComponent<Animator>();
        Image background = toast.transform.GetChild(0).gameObject.GetComponent<Image>();
        if (positive) {
            background.color = new Color(0, 0.6117647f, 0.105882354f);
        } else {
            background.color = new Color(0.6117647f, 0f, 0f);
        }
        animator.SetTrigger("open");
        StopAllCoroutines();
        StartCoroutine(hide(toast));
    }
    public IEnumerator hide(GameObject toast) {
        WaitForSeconds wait = new WaitForSeconds(3);
        // The first pass only waits, so close fires 3 seconds after open; the second pass then
        // waits 3 more before ending.
        for (var i = 0; i < 2; i++) {
            if (i == 1) {
                Animator animator = toast.gameObject.GetComponent<Animator>();
                animator.SetTrigger("close");
            }
            yield return wait;
        }
    }
}
