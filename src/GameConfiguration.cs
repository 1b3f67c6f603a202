/*
 * Keeps every setting and all unlock progress in static fields and saves them to one file under
 * Info.setting_path. The first Start call loads that file through Import, which splits the decoded
 * text on '*' into fields by position. Export writes the same fields in the same order through
 * Write, so the two must change together. read and Write share the is_writing flag. When the file
 * is missing or cannot be parsed, init resets progress to defaults and saves them at once.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameConfiguration : MonoBehaviour
{

    public static int NEXT_SCENE = 0;

    public static int trying_level = 0;


    //Is build Level?
    public static bool is_build = false;

    //Harddness Level
    public static int hard_level = 0;

    //Demo Level
    public static int game_level = 0;

    //Gravity config
    public static float accelerationX = 25f;
    public static float accelerationY = 25f;
    public static float rotation = 0.25f;

    //Audio level config
    public static float audio_level = 1;

    //Touch Calibration
    public static float touch_sense = 15;
    public static float camera_sense = 0.5f;

    //Gravity calibration config
    public static float calibrateX = 0;
    public static float calibrateY = 0;

    //Theme config
    public static int currentMaterial = 1;

    /// <summary>
    /// Holds one flag per entry of Levels.LEVELS_NAMES, in that order, and true unlocks that level;
    /// the file stores it as a run of 'o' and 'x' characters.
    /// </summary>
    public static bool[] level_mask;
    public static bool[] material_mask;
    /// <summary>
    /// Holds the best finish time in whole seconds for each build level, where 0 means no time has
    /// been recorded yet.
    /// </summary>
    public static int[] best_times;

    //Gravity Config
    public static bool gravity = true;

    public static int totalMaterial = 10;

    public static int edit_window_x = 0;
    public static int edit_window_y = 0;

    public static string current_level_name = "name";

    /// <summary>
    /// This flag is static, so the file is imported only once per run, even though Start runs for
    /// every GameConfiguration instance.
    /// </summary>
    public static bool is_imported = false;

    public static int currentTime = 0;
    public static int currentBestTime = 0;

    // Use this for initialization
    void Start()
    {
        if (!is_imported)
        {
            is_imported = true;
            Import();
        }

    }

    //Save configurations
    public void SaveSettings()
    {
        Export();
    }

    public static void SaveLevels()
    {

        Export();
    }

    public void SetLevel(int l)
    {
        hard_level = l;
    }

    public static void SetGameLevelBuild(string game)
    {
        // game_level becomes a position in the build level list, while the string overload of
        // SetGameLevel uses the custom list. LoadNext picks the list by is_build, so that flag
        // must match.
        game_level = Levels.FindBuildLevelPosition(game);
    }

    public static void SetGameLevel(string game)
    {
        game_level = Levels.FindCustomLevelPositon(game);
    }

    public static void SetGameLevel(int game)
    {
        game_level = game;
    }

    public static void SetAudioLevel(float audio)
    {
        audio_level = audio;
    }

    //Recalibrate gravity zero position
    public void Calibrate()
    {
        calibrateX = Input.acceleration.x;
        calibrateY = Input.acceleration.y;

        Toast.ShowPositive("Rotation Calibreted");
    }

    public static void CalibratePosition()
    {
        calibrateX = Input.acceleration.x;
        calibrateY = Input.acceleration.y;
    }

    //Export configurations
    public static void Export()
    {

        // Gravity is saved as a single character, and Import reads back only an exact "x" as off.
        string gravity_mode = gravity ? "o" : "x";

        // Writes fields 0 to 13 in a fixed order. Every field, the last one included, ends with
        // '*', because Import stores a field only when it reaches that separator.
        string data = game_level + "*" + accelerationX + "*" + accelerationY + "*" + rotation + "*" + audio_level + "*" + calibrateX + "*" + calibrateY + "*" + currentMaterial + "*" +
            buildMask(level_mask) + "*" + buildMask(material_mask) + "*" + gravity_mode + "*" + touch_sense + "*" + camera_sense + "*" + numArrayToString(best_times) + "*";


        Write(data);

    }

    /// <summary>
    /// Ends every number with 'T', so {65, 0, 12} becomes "65T0T12T"; parseInts needs the trailing
    /// 'T' to keep the last number.
    /// </summary>
    public static string numArrayToString(int[] nums)
    {
        int n = nums.Length;
        string data = string.Empty;

        for (int i = 0; i < n; i++)
        {
            data += (nums[i] + "T");
        }

        return data;
    }

    /// <summary>
    /// Turns each flag into one character, in order, so {true, false, true} becomes "oxo".
    /// </summary>
    public static string buildMask(bool[] data)
    {
        string result = string.Empty;

        foreach (bool val in data)
        {
            if (val)
            {
                result += "o";
            }
            else
            {
                result += "x";
            }
        }
        return result;
    }

    //Import configuration
    public static void Import()
    {

        try
        {
            string data = read();
            if (data != null)
            {

                // Fifteen slots hold the fourteen saved fields. Any text after the last '*' is
                // dropped, and extra separators run past the array and throw, which lands in the
                // catch.
                string[] config = new string[15];
                int i = 0;
                string buffer = "";
                foreach (char c in data)
                {
                    if (c == '*')
                    {
                        config[i] = buffer;
                        buffer = "";
                        i++;
                        continue;
                    }
                    buffer += c;
                }

                // Fields 0 to 7 are required: a missing one stays null, int.Parse or float.Parse
                // throws on it, and the catch then resets everything.
                game_level = int.Parse(config[0]);
                accelerationX = float.Parse(config[1]);
                accelerationY = float.Parse(config[2]);
                rotation = float.Parse(config[3]);
                audio_level = float.Parse(config[4]);
                calibrateX = float.Parse(config[5]);
                calibrateY = float.Parse(config[6]);
                currentMaterial = int.Parse(config[7]);

                // Both arrays are sized from the current level list, not from the saved text, and
                // best_times gets two slots beyond the level count. A saved mask longer than the
                // list throws in the loop below.
                level_mask = new bool[Levels.LEVELS_NAMES.Length];
                best_times = new int[Levels.LEVELS_NAMES.Length + 2];
                if (config[8] != null)
                {
                    for (int l = 0; l < config[8].Length; l++)
                    {
                        if (config[8][l] == 'o')
                        {
                            level_mask[l] = true;
                        }
                        else
                        {
                            level_mask[l] = false;
                        }
                    }
                }
                else
                {
                    if (level_mask == null)
                    {
                        level_mask = new bool[1];
                    }
                    // When the mask field is missing, only the first level is unlocked.
                    level_mask[0] = true;
                }

                //Read Material
                material_mask = new bool[totalMaterial];

                if (config[9] != null)
                {
                    for (int m = 0; m < config[9].Length; m++)
                    {
                        if (config[9][m] == 'o')
                        {
                            material_mask[m] = true;
                        }
                        else
                        {
                            material_mask[m] = false;
                        }
                    }
                }
                else
                {
                    // Without a saved theme mask, the array shrinks to one entry and only the
                    // first theme is unlocked.
                    material_mask = new bool[1];
                    material_mask[0] = true;
                }

                //Gravity Mode
                if (config[10] != null)
                {
                    // Fields 10 to 13 may be absent. A shorter text leaves gravity and both
                    // sensitivities unchanged and keeps best_times all zero.
                    if (config[10].Equals("x"))
                    {
                        gravity = false;
                    }
                    else
                    {
                        gravity = true;
                    }
                }

                //Touch sensetivity
                if (config[11] != null)
                {
                    touch_sense = float.Parse(config[11]);
                }

                //Camera sensetivity
                if (config[12] != null)
                {
                    camera_sense = float.Parse(config[12]);
                }

                if (config[13] != null)
                {
                    // Times are copied by position, and more saved times than slots throw and
                    // reach the catch.
                    List<int> times = parseInts(config[13]);
                    int n = times.Count;
                    for (int m = 0; m < n; m++)
                    {
                        best_times[m] = times[m];
                    }
                }
                
            }
        }
        catch (System.Exception)
        {
            // If the file cannot be read or parsed, all progress goes back to defaults and is
            // saved; a read that failed midway still holds the writing flag.
            is_writing = false;
            init();
        }

    }

    /// <summary>
    /// Collects the number before each 'T', so "12T0T" gives [12, 0]. Digits after the last 'T' are
    /// ignored, and an empty run such as "TT" makes int.Parse throw.
    /// </summary>
    public static List<int> parseInts(string data)
    {
        List<int> result = new List<int>();
        string buffer = string.Empty;

        foreach(char c in data)
        {
            if (c == 'T')
            {
                result.Add(int.Parse(buffer));
                buffer = string.Empty;
            }
            else
            {
                buffer += c;
            }
        }

        return result;
    }


    //Write configuration file
    public static void Write(string data)
    {

        // A write requested while is_writing is set is skipped, not queued.
        if (!is_writing)
        {
            is_writing = true;
            if (!Directory.Exists(Info.setting_path))
            {
                Directory.CreateDirectory(Info.setting_path);
            }
            File.WriteAllText(Info.setting_path + "config", encrypt(data));
            is_writing = false;
        }

    }

    /// <summary>
    /// is_writing stays set for the whole read, so Write does nothing until the read finishes.
    /// </summary>
    public static string read()
    {
        is_writing = true;

        if (File.Exists(Info.setting_path + "config"))
        {
            using (FileStream fs = File.Open(Info.setting_path + "config", FileMode.OpenOrCreate))
            {

                int bt;
                string buffer = string.Empty;

                // Each byte becomes one char, and reading stops at the end of the stream or at the
                // first zero byte.
                while ((bt = fs.ReadByte()) > 0)
                {
                    buffer += (char)bt;
                }
                is_writing = false;

                return decrypt(buffer);

            }
        }

        is_writing = false;
        // When the file is missing, init writes defaults, and the null return makes Import skip
        // parsing and keep those defaults.
        init();

        return null;
    }

    //Init
    public static void init()
    {
        //Demo Level
        game_level = 0;

        // Defaults select the first theme, unlock only the first level and the first theme, and
        // record no best times; Export saves them at once.
        currentMaterial = 0;

        level_mask = new bool[Levels.LEVELS_NAMES.Length];
        level_mask[0] = true;
        material_mask = new bool[totalMaterial];
        material_mask[0] = true;
        best_times = new int[Levels.LEVELS_NAMES.Length];
        Export();

    }

    /// <summary>
    /// Shift table for each character, applied in a cycle by encrypt and undone by decrypt.
    /// </summary>
    private static int[] k = { 1, 2, 3, 4 };

    private static string encrypt(string data)
    {

        string result = string.Empty;
        int n = k.Length;

        for (int i = 0; i < data.Length; i++)
        {
            // Character i is raised by k[i % n], so characters 0, 4, 8 and so on share the first
            // shift; decrypt subtracts the same amounts at the same positions.
            result += (((char)(data[i] + k[(i % n)])) + string.Empty);
        }

        return result;

    }

    private static string decrypt(string data)
    {

        string result = string.Empty;
        int n = k.Length;

        for (int i = 0; i < data.Length; i++)
        {
            result += (((char)(data[i] - k[(i % n)])) + string.Empty);
        }

        return result;

    }

    /// <summary>
    /// Finds the name's position in Levels.LEVELS_NAMES. An unknown name leaves i at the list
    /// length, which falls outside a mask sized to that list, so the method returns false.
    /// </summary>
    public static bool isUnlock(string name)
    {

        int i = 0;
        for (i = 0; i < Levels.LEVELS_NAMES.Length; i++)
        {
            if (Levels.LEVELS_NAMES[i].Equals(name))
            {
                break;
            }
        }

        if (i < level_mask.Length)
        {
            return level_mask[i];
        }
        return false;

    }

    /// <summary>
    /// Returns true only when every level before game_level is unlocked; when game_level is 0 the
    /// loop is empty and it returns true.
    /// </summary>
    public static bool checkNextLevel()
    {
        for (int i = 0; i < game_level; i++)
        {
            if (level_mask[i] == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Decodes the level at game_level from the build list or the custom list, sets timeScale back
    /// to 1 in case the game was paused at 0, and opens scene 1.
    /// </summary>
    public static void LoadNext()
    {
        if (is_build)
        {
            CurrentLevel.init(0, 0, Levels.LEVELS_NAMES[game_level]);
            CurrentLevel.DecodeBuild(Levels.LEVELS_NAMES[game_level]);
            Time.timeScale = 1;
            SceneManager.LoadScene(1);
        }
        else
        {
            string name = Levels.custom_level_names[game_level];

            CurrentLevel.init(0, 0, name);
            CurrentLevel.Decode(name);
            Time.timeScale = 1;
            SceneManager.LoadScene(1);
        }
    }

    /// <summary>
    /// Switches theme only for an unlocked index inside the mask. A false result leaves
    /// currentMaterial unchanged, and Theme responds to it by showing an ad.
    /// </summary>
    public static bool SetMaterial(int i)
    {
        if (i < material_mask.Length)
        {
            if (material_mask[i])
            {
                currentMaterial = i;
                return true;
            }
        }

        return false;

    }

    public static bool is_writing = false;

    public void ToggleGravity(Toggle g)
    {
        gravity = g.isOn;
    }

    /// <summary>
    /// For build levels, keeps the smaller time and treats 0 as no record: with a best of 80, a new
    /// 95 keeps 80 and a new 70 replaces it. Custom levels report a best of 0, and saving the new
    /// best needs a later Export.
    /// </summary>
    public static void addTime(int time)
    {
        if (is_build)
        {
            if ((best_times[game_level] > time) || (best_times[game_level] == 0))
            {
                best_times[game_level] = time;
            }
            currentBestTime = best_times[game_level];
        }
        else
        {
            currentBestTime = 0;
        }
        currentTime = time;
    }

    public void SetNextScene(int scene)
    {
        NEXT_SCENE = scene;
    }

}
