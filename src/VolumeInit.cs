using UnityEngine;

public class VolumeInit : MonoBehaviour
{
    public AudioSource audio;
    public bool background;
    // Start is called before the first frame update
    void Start()
    {
        // Background audio is quieter: at level 10 it plays at about 0.67, other sounds at 1.0.
        if (background) {
            audio.volume = GameConfiguration.audio_level / 15.0f;
        } else {
            audio.volume = GameConfiguration.audio_level / 10.0f;
        }
    }

}
