/*
 * Lets the player pick a theme. init redraws every theme button with its preview image, shows a
 * lock on themes not unlocked in GameConfiguration.material_mask, and gives the current theme the
 * on sprite. Choosing a locked theme plays an ad. A finished ad unlocks that theme, and every ad
 * result ends in ExitAds, which redraws the buttons.
 */
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class Theme : MonoBehaviour
{
    public Button[] themes;
    public Sprite on;
    public Sprite off;
    /// <summary>
    /// Static, so the ad callback knows which theme was chosen.
    /// </summary>
    public static int trying_theme;

    public Sprite[] theme_preview;

    public void init()
    {
        int i = 0;
        foreach (Button button in themes)
        {
            button.image.sprite = off;

            Image image = button.transform.GetChild(1).gameObject.GetComponent<Image>();
            image.sprite = theme_preview[i];

            // Buttons, previews and mask entries are matched by position, so each array needs at
            // least as many entries as there are buttons.
            if (GameConfiguration.material_mask[i])
            {
                button.transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                button.transform.GetChild(2).gameObject.SetActive(true);
            }
            i++;
        }

        themes[GameConfiguration.currentMaterial].image.sprite = on;
    }

    public void SelectTheme(int i)
    {
        trying_theme = i;

        // A locked choice leaves the current theme unchanged. Even after a finished ad the theme
        // is only unlocked, not selected or saved.
        if (!GameConfiguration.SetMaterial(i))
        {
            showAd();
        }
        init();
    }



    public void showAd()
    {
        Advertisement.Show(new ShowOptions() { resultCallback = HandleCallback });
    }

    private void HandleCallback(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            RewardPlayer(trying_theme);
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
            Debug.Log("Video failed to show");
            ExitAds();
        }
    }

    public void RewardPlayer(int x)
    {
        GameConfiguration.material_mask[x] = true;
    }

    public void ExitAds()
    {
        GameObject themeHolder = GameObject.FindGameObjectWithTag("ThemeHolder");
        themeHolder.transform.GetChild(0).gameObject.SetActive(true);
        init();
    }
}
