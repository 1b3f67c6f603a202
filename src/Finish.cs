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
        Text tt = gameObject.transform.GetChild(0).gameObject.GetComponent<Text>();
        // The title is only filled in when it still has the placeholder "Level".
        if (tt.text == "Level")
        {
            tt.text = "Level " + GameConfiguration.game_level + " Complete";
        }

        int c = GameConfiguration.currentTime;
        int b = GameConfiguration.currentBestTime;

        current.text = formetTime(c);
        best.text = "Best Time: " + formetTime(b);
    }

    public void NexLevel()
    {

        GameConfiguration.LoadNext();

    }

    /// <summary>
    /// Pads both minutes and seconds to two digits; for example, 65 gives "01 : 05".
    /// </summary>
    public static string formetTime(int time)
    {
        int no_secs = (time / 60);
        int no_rsecs = time % 60;

        string s = no_rsecs > 9 ? ("" + no_rsecs) : ("0" + no_rsecs);
        string m = no_secs > 9 ? ("" + no_secs) : ("0" + no_secs);

        return m + " : " + s;

    }
}
