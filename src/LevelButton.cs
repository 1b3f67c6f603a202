/*
 * Level-list button that loads the level named by its label into CurrentLevel and
 * GameConfiguration, records the target scene and fires the fade animator's close trigger. Built
 * levels are gated by GameConfiguration.isUnlock. A locked one plays a Unity Ads video, and a
 * finished view unlocks a run of levels before the list is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LevelButton : MonoBehaviour
{

    public Text text;
    public int unlock_level_count = 5;

    public void OnClick(int scene)
    {
        // Named levels load as saved, so the random maze path in Editor is switched off.
        Editor.random = false;
        CurrentLevel.init(0, 0, text.text);
        CurrentLevel.Decode(text.text);
        GameConfiguration.is_build = false;
        GameConfiguration.SetGameLevel(text.text);
        Animator transition = GameObject.FindGameObjectWithTag("FadeImage").GetComponent<Animator>();

        // NEXT_SCENE is set before the trigger fires, so it is already in place when the close
        // transition runs.
        GameConfiguration.NEXT_SCENE = scene;
        transition.SetTrigger("close");
    }

    public void OnClickBuild()
    {
        if (GameConfiguration.isUnlock(text.text))
        {
            CurrentLevel.init(0, 0, text.text);
            CurrentLevel.DecodeBuild(text.text);
            Time.timeScale = 1;
            GameConfiguration.SetGameLevelBuild(text.text);
            GameConfiguration.is_build = true;
            Animator transition = GameObject.FindGameObjectWithTag("FadeImage").GetComponent<Animator>();
            GameConfiguration.NEXT_SCENE = 1;
            transition.SetTrigger("close");
        }
        else
        {
            showAd();
        }
    }


    public void showAd()
    {
        // Records the level being tried before the ad; the outcome arrives later in
        // HandleCallback.
        GameConfiguration.trying_level = GameConfiguration.game_level;
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleCallback;
        Advertisement.Show(options);
    }

    void HandleCallback(ShowResult result)
    {
        // Every outcome ends in ExitAds; only a finished video grants levels.
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            RewardPlayer(Levels.FindBuildLevelPosition(text.text));
            ExitAds();
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.Log("Video was skipped - Do NOT reward the player");
            ExitAds();
        }
        else if (result == ShowResult.Failed)
        {
            Toast.Show("Sorry, failed to load Ads");
            ExitAds();
        }
    }

    public void RewardPlayer(int x)
    {
        Debug.Log("Rewarding Player..." + x);

        // Unlocks unlock_level_count entries starting at x, clamped to the mask length; e.g. x=8,
        // count 5 and length 10 give end 13, cut to 10, so entries 8 and 9 are unlocked.
        int end = x + unlock_level_count;

        if(end > GameConfiguration.level_mask.Length)
        {
            end = GameConfiguration.level_mask.Length;
        }
        for (int i = x; i < end; i++)
        {
            GameConfiguration.level_mask[i] = true;
        }
    }

    public void ExitAds()
    {
        // Shows the level holder's first child again and rebuilds the build list, so new unlocks
        // appear.
        var t = GameObject.FindGameObjectWithTag("LevelHolder");
        t.transform.GetChild(0).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("BuildLevels").GetComponent<YourLevels>().showListBuild();
    }

}
