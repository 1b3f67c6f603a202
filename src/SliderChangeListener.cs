/*
 * Binds one slider to one GameConfiguration setting chosen by p. Start loads the setting into the
 * slider, and whichever change handler the slider is wired to writes it back. Rotation and camera
 * sensitivity are shown times 100 and audio times 10, so each handler divides by the same factor.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderChangeListener : MonoBehaviour
{
    public Slider slider;
    public Text   value;
    public int p;

    void Start()
    {
        // A p outside 0 to 5 leaves the slider at its own value.
        if (p == 0) { //ax
            slider.value = GameConfiguration.accelerationX;
        }
        if (p == 1) { //ay
            slider.value = GameConfiguration.accelerationY;
        }
        if (p == 2) { //rotation
            slider.value = GameConfiguration.rotation * 100;
        }
        if (p == 3) { //audio
            slider.value = GameConfiguration.audio_level * 10;
        }
        if (p == 4) { //touch sense
            slider.value = GameConfiguration.touch_sense;
		}
		if (p == 5) { //cmaerap sense
            slider.value = GameConfiguration.camera_sense * 100;
        }
        
        // The label shows the value truncated, so 3.9 reads as 3.
        value.text = "" + (int)slider.value;
    }

    public void OnValueChangeX() {
        GameConfiguration.accelerationX = slider.value;
        value.text = "" + (int)slider.value;
    }

    public void OnValueChangeY() {
        GameConfiguration.accelerationY = slider.value;
        value.text = "" + (int)slider.value;
    }

    public void OnValueChangeR() {
        // A slider at 35 stores a rotation of 0.35.
        GameConfiguration.rotation      = slider.value / 100.0f;
        value.text = "" + (int)slider.value;
    }

    public void OnValueChangeAudio() {
        GameConfiguration.audio_level = slider.value / 10.0f;
        value.text = "" + (int)slider.value;
    }

    public void OnValueChangeTouchSense() {
        GameConfiguration.touch_sense = slider.value;
        value.text = "" + (int)slider.value;
    }

    public void OnValueChangeCameraSense() {
        GameConfiguration.camera_sense = slider.value / 100.0f;
        value.text = "" + (int)slider.value;
    }
}
