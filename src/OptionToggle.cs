/*
 * Two-button switch for an editor option. SetA and SetB act only on a real change, so
 * CurrentLevel.SetType receives +weight or -weight once per flip, and repeated clicks add nothing.
 * SetMove and SetDelete choose move or delete mode for traps (objectType 0) or rounds (1).
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionToggle : MonoBehaviour
{

    public Button A, B;
    public Sprite on, off;
    public int objectType, weight = 1;

    /// <summary>
    /// Starts false, which is the A side, so SetA does nothing until SetB has run.
    /// </summary>
    bool value;

    public void SetA()
    {
        if (value)
        {
            A.image.sprite = on;
            B.image.sprite = off;
            CurrentLevel.SetType(objectType, -weight);
            value = false;
        }

    }

    public void SetB()
    {
        if (!value)
        {
            B.image.sprite = on;
            A.image.sprite = off;
            CurrentLevel.SetType(objectType, weight);
            value = true;
        }
    }

    public void SetMove()
    {
        if (objectType == 0)
        {
            TrapInitialyze.move = true;
        }
        else if (objectType == 1)
        {
            RoundInitialyze.move = true;
        }
        A.image.sprite = on;
        B.image.sprite = off;
    }

    public void SetDelete()
    {
        if (objectType == 0)
        {
            TrapInitialyze.move = false;
        }
        else if (objectType == 1)
        {
            RoundInitialyze.move = false;
        }
        B.image.sprite = on;
        A.image.sprite = off;
    }
}
