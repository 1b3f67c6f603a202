/*
 * Holds the maze being edited or played in static fields and converts it to and from a bracketed
 * text format in .maze files. init creates an empty level, the Add and Remove methods edit paired
 * coordinate lists, and saveGame writes getEncodedString's output through Write. Decode reads a
 * file, DivideGroup splits it into groups, and the groups fill the statics in a fixed order.
 * DecodeBuild does the same for a text asset whose round and trap groups are framed by the asset
 * name and its reverse. Integers end with '*' each, and grids use 'o' for true and 'x' for false.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class CurrentLevel : MonoBehaviour
    {

    
    public static int X;
    public static int Y;
    public static string save_name = "File";

    public static  Vector3 player;
    public static Vector3 goal;

    /// <summary>
    /// wallX is indexed [y, x] with Y rows of X, while wallY is indexed [x, y] with X rows of Y.
    /// SetWallX, SetWallY, Encode and Decode all keep these orders.
    /// </summary>
    public static bool[,] wallX;
    public static bool[,] wallY;

    /// <summary>
    /// round and trap hold flat x, y pairs, with element 2n as x and 2n+1 as y. typeRound and
    /// typeTrap hold one type per pair, at index n.
    /// </summary>
    public static List<int> key;
    public static List<int> doorX;
    public static List<int> doorY;
    /// <summary>
    /// Decode sizes each link grid as one list per door pair plus one, each holding one flag per
    /// key pair.
    /// </summary>
    public static List<List<bool>> linkX;
    public static List<List<bool>> linkY;
    public static List<int> round;
    public static List<int> trap;
    public static List<int> typeRound;
    public static List<int> typeTrap;

    /// <summary>
    /// The current_* types are stamped onto each newly added item. SetType changes only the temp_*
    /// values.
    /// </summary>
    public static int current_round_type, current_trap_type, temp_round_type, temp_trap_type;
    public static bool is_saved;
    public GameObject resume, save_window;




    /// <summary>
    /// The player starts at height 0.8 above the origin and the goal at the origin. Every
    /// collection starts empty.
    /// </summary>
    public static void init(int x, int y, string level_name)
    {
        is_saved = true;
        X = x;
        Y = y;
        save_name = level_name;
        wallX = new bool[Y, X];
        wallY = new bool[X, Y];
        player = new Vector3(0, 0.8f, 0);
        goal = new Vector3(0, 0, 0);
        linkX = new List<List<bool>>();
        linkY = new List<List<bool>>();
        key = new List<int>();
        doorX = new List<int>();
        doorY = new List<int>();
        round = new List<int>();
        trap = new List<int>();
        typeRound = new List<int>();
        typeTrap = new List<int>();

    }

    public void SetWallX(int x, int y, bool data)
    {
        wallX[y, x] = data;
    }

    public void SetWallY(int x, int y, bool data)
    {
        wallY[x, y] = data;
    }

    /// <summary>
    /// Example: AddRound(3, 5) with current_round_type 2 appends 3 and 5 to round and 2 to
    /// typeRound, so pair n lines up with typeRound[n].
    /// </summary>
    public static void AddRound(int x, int y)
    {
        round.Add(x);
        round.Add(y);
        typeRound.Add(current_round_type);
        
    }


    public static void AddTrap(int x, int y)
    {
        trap.Add(x);
        trap.Add(y);
        typeTrap.Add(current_trap_type);
        
    }

    /// <summary>
    /// Scans pairs for the first match. Removing i+1 before i keeps index i valid, and the type at
    /// i/2 is dropped only if it exists. Nothing changes when no pair matches.
    /// </summary>
    public static void RemoveRound(int x, int y)
    {
        int size = round.Count;
        for(int i=0; i<size; i+=2)
        {
            if(round[i] == x && round[i+1] == y)
            {
                round.RemoveAt(i+1);
                round.RemoveAt(i);
                if (i / 2 < typeRound.Count)
                {
                    typeRound.RemoveAt(i / 2);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Same pairwise removal as RemoveRound, applied to the trap lists.
    /// </summary>
    public static void RemoveTrap(int x, int y)
    {
        int size = trap.Count;
        for (int i = 0; i < size; i += 2)
        {
            if (trap[i] == x && trap[i + 1] == y)
            {
                trap.RemoveAt(i + 1);
                trap.RemoveAt(i);
                if (i / 2 < typeTrap.Count)
                {
                    typeTrap.RemoveAt(i / 2);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Code 0 adds value to the pending trap type and code 1 to the pending round type. Other codes
    /// are ignored, and the result is not bounded.
    /// </summary>
    public static void SetType(int objetType, int value)
    {
        if(objetType == 0)
        {
            temp_trap_type += value;
        }
        else if(objetType == 1)
        {
            temp_round_type += value;
        }

    }

    /// <summary>
    /// When is_saved is true the level is written under save_name. Otherwise the given panel opens
    /// so a name can be chosen.
    /// </summary>
    public void saveMaze(GameObject save_panel)
    {
        if (!is_saved)
        {
            save_panel.SetActive(true);
        }else
        {
            
            saveGame(save_name);
            resume.GetComponent<PauseScript>().resume();
            Toast.ShowPositive("Level Saved Successful");
        }
        
    }

    /// <summary>
    /// On success the entered name becomes save_name, so later saveMaze calls overwrite this file.
    /// </summary>
    public void saveAsMaze(UnityEngine.UI.InputField panel)
    {
        if (panel.text.Length > 0)
        {
            if (!Levels.IsExist(panel.text))
            {
                save_name = panel.text;
                saveGame(save_name);
                is_saved = true;
                Toast.ShowPositive("Level Saved Successful");
                save_window.SetActive(false);
                resume.GetComponent<PauseScript>().resume();
            }
            else
            {
                Toast.Show("This name already exist");
            }
        }
        else
        {
            Toast.Show("Please Enter a name");
        }
    }

    

    public static void saveGame(string name)
    {
        Write(name, getEncodedString());
    }

    /// <summary>
    /// Writes one text row per first index, such as {o,x}, with commas between cells. The y-- stops
    /// the inner loop one cell early, so the last cell has no trailing comma. Example: one row of
    /// true, false gives a newline, {o,x}, a comma and a newline.
    /// </summary>
    public static void Write(string name, bool[,] data, int x, int y)
    {
        string line = string.Empty;
        y--;
        for(int i=0; i<x; i++)
        {
            line += "\n{";
            for (int j=0; j<y; j++)
            {
                if (data[i, j])
                {
                    line += "o,";
                }
                else
                {
                    line += "x,";
                }

            }
            if (data[i, y])
            {
                line += "o";
            }
            else
            {
                line += "x";
            }

            line += "},\n";
        }
        Write(name, line);
    }
    /// <summary>
    /// The file path is Info.path + name + ".maze", so Info.path must end with a separator. The
    /// directory is created if missing, and an existing file is replaced.
    /// </summary>
    public static void Write(string name, string data)
    {
        if(!Directory.Exists(Info.path))
        {
            Directory.CreateDirectory(Info.path);
        }
        File.WriteAllText(Info.path + name + ".maze", data);
    }

    public static void Write(string name, string data, string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        File.WriteAllText(path + name + ".maze", data);
    }

    /// <summary>
    /// Produces twelve groups: the header, then key, doorX, doorY, linkX, linkY, round, typeRound,
    /// trap, typeTrap, wallX and wallY. Positions are truncated to int. Example: a 4 by 3 level
    /// with the player at (1, 0.8, 2) and the goal at (3, 0, 0) gives the header [4*3*1*2*3*0*].
    /// </summary>
    public static string getEncodedString()
    {
        string encodedString = "[" + X + "*" + Y + "*" + (int)player.x + "*" + (int)player.z + "*" + (int)goal.x + "*"
                               + (int)goal.z + "*]";
        return encodedString + Encode(key) + Encode(doorX) + Encode(doorY) + Encode(linkX) + Encode(linkY)
                            + Encode(round) + Encode(typeRound) + Encode(trap) + Encode(typeTrap) + Encode(wallX, X, Y) + Encode(wallY, Y, X);
    }
    /// <summary>
    /// Inserts the file name after linkY and its reverse after typeTrap, giving the fourteen groups
    /// DecodeBuild checks. Only player.x is cast to int here; the other positions are written as
    /// floats.
    /// </summary>
    public static string getEncodedStringPro(string file_name)
    {
        string encodedString = "[" + X + "*" + Y + "*" + (int)player.x + "*" + player.z + "*" + goal.x + "*"
                               + goal.z + "*]";
        return encodedString + Encode(key) + Encode(doorX) + Encode(doorY) + Encode(linkX) + Encode(linkY)
                            + "[" + file_name + "]" + Encode(round) + Encode(typeRound) + Encode(trap) + Encode(typeTrap) 
                            + "[" + reverseString(file_name) + "]" + Encode(wallX, X, Y) + Encode(wallY, Y, X);
    }

    public static string Encode(List<int> data)
    {
        string encodedString = "[";
        foreach (int i in data)
        {
            encodedString += i + "*";
        }
        encodedString += "]";
        return encodedString;
    }

    /// <summary>
    /// Reads data[i, j] with i below y and j below x, with no separators. Callers pass (wallX, X,
    /// Y) and (wallY, Y, X) so the bounds match each array's shape.
    /// </summary>
    public static string Encode(bool[,] data, int x, int y)
    {
        string encodedString = "[";
        for (int i=0; i<y; i++)
        {
            for (int j=0; j<x; j++)
            {
                if (data[i, j])
                {
                    encodedString += "o";
                }
                else
                {
                    encodedString += "x";
                }
            }
        }
        encodedString += "]";
        return encodedString;
    }

    /// <summary>
    /// Every row is assumed to have the first row's length. An empty outer list encodes as [].
    /// </summary>
    public static string Encode(List<List<bool>> data)
    {
        string encodedString = "[";
        int x = data.Count;
        int y = x > 0 ? data[0].Count : 0;
        for(int i=0; i<x; i++)
        {
            for(int j=0; j<y; j++)
            {
                if (data[i][j])
                {
                    encodedString += "o";
                }
                else
                {
                    encodedString += "x";
                }
            }
        }
        encodedString += "]";
        return encodedString;
    }
   
    public static void Decode(string name)
    {
        string data = read(name);
        Decode(DivideGroup(data));
    }

    /// <summary>
    /// Loads a Resources text asset and decodes it only when group 6 holds the name and group 11
    /// its reverse. Otherwise the level statics stay unchanged.
    /// </summary>
    public static void DecodeBuild(string name)
    {
        Debug.Log("Namae: " + name);
        TextAsset file = (TextAsset)Resources.Load(name);
        string data = file.text;
        string[] result = DivideGroup(data);
        // The shift drops both marker groups. Groups 7 to 10 move to 6 to 9, and groups 12 and 13
        // move to 10 and 11, giving the twelve-group layout Decode expects.
        if(result[6] == name && result[11] == reverseString(name))
        {
            for (int i = 6; i < 10; i++)
            {
                result[i] = result[i + 1];
            }
            for (int i = 10; i < 12; i++)
            {
                result[i] = result[i + 2];
            }
            Decode(result);
        }
    }

    /// <summary>
    /// Prepends each character in turn, so abc becomes cba.
    /// </summary>
    public static string reverseString(string s)
    {
        string reverse = string.Empty;
        foreach (char c in s)
        {
            reverse = c + reverse;
        }
        return reverse;
    }
    /// <summary>
    /// Groups must follow getEncodedString's order. The link grids are sized from the key and door
    /// counts, so those lists are parsed first. player.y keeps its previous value, because only x
    /// and z are stored.
    /// </summary>
    public static void Decode(string[] data)
    {
        int index = 0;
        List<int> dimension = parseList(data[0]);
        X = dimension[0];
        Y = dimension[1];
        wallX = new bool[Y, X];
        wallY = new bool[X, Y];
        GameConfiguration.edit_window_x = X;
        GameConfiguration.edit_window_y = Y;
        player.x = dimension[2];
        player.z = dimension[3];
        goal.x = dimension[4];
        goal.z = dimension[5];
        key = parseList(data[1]);
        doorX = parseList(data[2]);
        doorY = parseList(data[3]);
        linkX = parseList(data[4], key.Count / 2, doorX.Count / 2 + 1);
        linkY = parseList(data[5], key.Count / 2, doorY.Count / 2 + 1);
        round = parseList(data[6]);
        typeRound = parseList(data[7]);
        trap = parseList(data[8]);
        typeTrap = parseList(data[9]);

        index = 0;
        // Walls are read in the order Encode wrote them: wallX over Y rows of X, then wallY over X
        // rows of Y. Each string needs at least that many characters.
        for (int i=0; i<Y; i++)
        {
            for(int j=0; j<X; j++)
            {
                if(data[10][index] == 'o')
                {
                    wallX[i, j] = true;
                }
                else
                {
                    wallX[i, j] = false;
                }
                index++;
            }
        }

        index = 0;
        for (int i = 0; i < X; i++)
        {
            for (int j = 0; j < Y; j++)
            {
                if (data[11][index] == 'o')
                {
                    wallY[i, j] = true;
                }
                else
                {
                    wallY[i, j] = false;
                }
                index++;
            }
        }

    }


    /// <summary>
    /// Builds y lists of x flags from consecutive characters. Any character other than 'o' counts
    /// as false.
    /// </summary>
    public static List<List<bool>> parseList(string data, int x, int y)
    {
        List<List<bool>> temp = new List<List<bool>>();
        List<bool> list;
        int index = 0;
        for (int i = 0; i < y; i++)
        {
            list = new List<bool>();
            for(int j=0; j<x; j++)
            {
                if (data[index] == 'o')
                {
                    list.Add(true);
                }else
                {
                    list.Add(false);
                }
                index++;                
            }
            temp.Add(list);
        }
        return temp;
    }
    
    
    /// <summary>
    /// Each ']' closes one group and each '[' is skipped. Characters outside brackets, such as
    /// newlines, are kept and prefixed to the next group. Unused entries of the 15 slots stay null.
    /// </summary>
    public static string[] DivideGroup(string data)
    {
        string[] result = new string[15];
        string str = string.Empty;
        int index = 0;
        foreach (char c in data)
        {
            switch (c)
            {
                case '[':
                    break;
                case ']':
                    result[index] = str;
                    str = string.Empty;
                    index++;
                    break;
                default:
                    str += c;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Each number must end with '*', and digits after the last '*' are dropped. Example: 3*5*
    /// gives 3 and 5; an empty string gives an empty list.
    /// </summary>
    public static List<int> parseList(string data)
    {
        List<int> list = new List<int>();
        string str = string.Empty;
        if(data.Length > 0)
            foreach (char c in data)
            {
                if (c == '*')
                {
                    list.Add(int.Parse(str));
                    str = string.Empty;
                }
                else
                {
                    str += c;
                }
            }
        return list;
    }
    
    
    public static string read(string name)
    {
        return read(Info.path, name);
    }

    /// <summary>
    /// Maps each byte to one char. The loop requires a positive value, so it stops at end of file,
    /// where ReadByte returns -1, or at the first zero byte.
    /// </summary>
    public static string read(string path, string name)
    {
        using (FileStream file = File.Open(path + name + ".maze", FileMode.Open))
        {
            int next_byte;
            string data = string.Empty;
            while ((next_byte = file.ReadByte()) > 0)
            {
                data += (char)next_byte;
            }
            return data;
        }
    }
}
