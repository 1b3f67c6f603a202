/*
 * Checks the new-level form and hands off to the editor scene. Each method requires a non-empty
 * name unknown to Levels, parses width and height, initialises CurrentLevel, sets the next scene
 * to 3 and fires the fade image's close trigger. The two methods differ only in the Editor.random
 * value they set, false or true. Each failure is reported through Toast.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Create : MonoBehaviour {

    public InputField level_name, x, y;

   public void create()
    {
        string name = level_name.text;
       
        
        if (name.Length > 0)
        {
            if (!Levels.IsExist(name))
            {
                // Any exception in this block, such as non-numeric size text, is reported with the
                // same message.
                try
                {
                    string x_s = x.text;
                    string y_s = y.text;
                    GameConfiguration.current_level_name = name;
                    GameConfiguration.edit_window_x = Int32.Parse(x_s);
                    GameConfiguration.edit_window_y = Int32.Parse(y_s);
                    CurrentLevel.init(GameConfiguration.edit_window_x, GameConfiguration.edit_window_y, GameConfiguration.current_level_name);
                    // Time scale goes back to 1 because the Pause state behaviour sets it to 0,
                    // and an animator on scaled time would not advance.
                    Time.timeScale = 1;
                    GameConfiguration.NEXT_SCENE = 3;
                    // No scene is loaded here. The method only sets NEXT_SCENE and fires the close
                    // trigger.
                    Animator animator = GameObject.FindGameObjectWithTag("FadeImage").GetComponent<Animator>();
                    animator.SetTrigger("close");
                    Editor.random = false;
                }catch(Exception)
                    {
                        Toast.Show("Please enter data correctly");
                    }
                
                
            }
            else
            {
                Debug.Log("File Exist");
                Toast.Show("This Name already exist");
            }
        }
        else
        {
            Toast.Show("Please Enter name");
        }
        
        
    }


    public void CreateRandom()
    {
        string name = level_name.text;
         

        if (name.Length > 0)
        {
            if (!Levels.IsExist(name))
            {
                try
                {
                    string x_s = x.text;
                    string y_s = y.text;
                    GameConfiguration.current_level_name = name;
                    GameConfiguration.edit_window_x = Int32.Parse(x_s);
                    GameConfiguration.edit_window_y = Int32.Parse(y_s);
                    CurrentLevel.init(GameConfiguration.edit_window_x, GameConfiguration.edit_window_y, GameConfiguration.current_level_name);
                    Time.timeScale = 1;
                    GameConfiguration.NEXT_SCENE = 3;
                    Animator animator = GameObject.FindGameObjectWithTag("FadeImage").GetComponent<Animator>();
                    animator.SetTrigger("close");
                    Editor.random = true;
                }catch(Exception)
                {
                    Toast.Show("Please enter data correctly");
                }
                
                
            }
            else
            {
                Debug.Log("File Exist");
                Toast.Show("This Name already exist");
            }
        }
        else
        {
            Toast.Show("Please Enter name");
        }
        
    }
}
