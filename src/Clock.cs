/*
 * Shows the whole seconds elapsed since StratClock on this object's Text every frame. offset is
 * static, so getTime returns the same count to any caller.
 */
using UnityEngine.UI;
using UnityEngine;

public class Clock : MonoBehaviour
{

    private static float offset = 0;

    private Text time;

    // Use this for initialization
    void Start()
    {
        time = gameObject.GetComponent<Text>();

    }

    // Update is called once per frame
    void Update()
    {
        int currentTime = (int)(Time.time - offset);
        // Seconds under ten get a leading zero, so 125 elapsed seconds show "2 : 05"; minutes stay
        // unpadded.
        int seconds = currentTime % 60;
        if (seconds > 9)
        {
            time.text = (currentTime / 60) + " : " + (currentTime % 60);
        }
        else
        {
            time.text = (currentTime / 60) + " : 0" + (currentTime % 60);
        }
    }

    public void StratClock()
    {
        offset = Time.time;
    }

    public static int getTime()
    {
        return (int)(Time.time - offset);
    }

    public static void destroy()
    {
        GameObject.FindGameObjectWithTag("clock").SetActive(false);
    }
}
