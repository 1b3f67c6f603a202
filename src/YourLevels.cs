/*
 * Fills container with one level_view per level. It shows either the custom levels found as .maze
 * files under Info.path or the built-in levels in Levels.LEVELS_NAMES, and build chooses which at
 * Start. Each rebuild first destroys the container's children. Loading custom levels also rewrites
 * Levels.custom_level_names in list order, and GameConfiguration.LoadNext indexes that array by
 * game_level, so list positions and indexes match.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine;

public class YourLevels : MonoBehaviour
{

    public GameObject container;
    public GameObject level_view;

    private GameObject level_view_instance;
    public bool build;

    public static bool list_load_yours = false;
    public static bool list_load_build = false;

    // Use this for initialization
    void Start()
    {
        list_load_build = false;
        list_load_yours = false;

        if (build)
        {
            LoadLevelsBuild();
        }
        else
        {
            LoadLevels();
        }
    }

    public void showList()
    {
        LoadLevels();
    }

    public void showListBuild()
    {
        // The built-in list is built only once after Start clears the flag, while showList reloads
        // the custom levels on every call.
        if (!list_load_build)
        {
            LoadLevelsBuild();
            list_load_build = true;
        }
    }

    public void LoadLevels()
    {

        foreach (Transform child in container.transform)
        {
            Destroy(child.gameObject);
        }

        if (Directory.Exists(Info.path))
        {
            DirectoryInfo dir = new DirectoryInfo(Info.path);
            FileInfo[] info = dir.GetFiles("*" + ".maze");
            Levels.custom_level_names = new string[info.Length];
            int i = 0;
            foreach (FileInfo f in info)
            {
                level_view_instance = Instantiate(level_view);

                string name = f.Name;
                // Removing the last five characters drops the ".maze" extension, so "abc.maze"
                // becomes "abc".
                Levels.custom_level_names[i] = name.Remove(name.Length - 5);
                level_view_instance.GetComponentInChildren<Text>().text = name.Remove(name.Length - 5);
                level_view_instance.transform.SetParent(container.transform, false);
                i++;
            }
        }

    }

    public void LoadLevelsBuild()
    {

        foreach (Transform child in container.transform)
        {
            Destroy(child.gameObject);
        }

        int i = 0;
        foreach (string level in Levels.LEVELS_NAMES)
        {
            level_view_instance = Instantiate(level_view);
            // level_mask and best_times are read at the same index as LEVELS_NAMES, and child 1 is
            // active only for locked levels.
            if (GameConfiguration.level_mask[i])
            {
                level_view_instance.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                level_view_instance.transform.GetChild(1).gameObject.SetActive(true);
            }

            if (GameConfiguration.best_times[i] > 0)
            {
                int time = GameConfiguration.best_times[i];
                int r_secs = time % 60;
                // Minutes stay unpadded and seconds get a leading zero, so 125 shows "2 : 05"; a
                // time of 0 means no record and leaves the label empty.
                level_view_instance.transform.GetChild(2).gameObject.GetComponent<Text>().text = (time/60) + " : " + (r_secs > 9 ? (r_secs + "") : ("0" + r_secs));
            }
            else
            {            
                level_view_instance.transform.GetChild(2).gameObject.GetComponent<Text>().text = "";
            }
            
            level_view_instance.GetComponentInChildren<Text>().text = level;
            level_view_instance.transform.SetParent(container.transform, false);
            i++;
        }

        
    }

}
