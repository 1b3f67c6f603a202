/*
 * Fills the level-complete screen from the times GameConfiguration recorded, and passes the
 * next-level button on to GameConfiguration.LoadNext.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Finish : MonoBehaviour
{

    public Text current;
    public Text best;

    // Use this for initialization
    void Start()
    {
        Text title = gameObject.transform.GetChild(0).gameObject.GetComponent<Text>();
        // The level number is inserted only when the title still reads exactly "Level".
        if (title.text == "Level")
        {
            title.text = "Level " + GameConfiguration.game_level + " Complete";
        }

        current.text = formetTime(GameConfiguration.currentTime);
        best.text = "Best Time: " + formetTime(GameConfiguration.currentBestTime);
    }

    public void NexLevel()
    {

        GameConfiguration.LoadNext();

    }

    /// <summary>
    /// Pads minutes and seconds to two digits each, so 125 gives "02 : 05" and 0 gives "00 : 00".
    /// </summary>
    public static string formetTime(int time)
    {
        int minutes = time / 60;
        int seconds = time % 60;

        string s = seconds > 9 ? ("" + seconds) : ("0" + seconds);
        string m = minutes > 9 ? ("" + minutes) : ("0" + minutes);

        return m + " : " + s;

    }
}
