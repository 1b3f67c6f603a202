/*
 * Static save folders under Unity's persistent data path; Editor reads .dpt depth files from path.
 */
using UnityEngine;

public class Info : MonoBehaviour
{
    public static string path = Application.persistentDataPath + "/Maze_Levels/";
    public static string build_path = Application.persistentDataPath + "/level/";
    public static string setting_path = Application.persistentDataPath + "/Setting/";

}
