/*
 * Holds public integer lists for keys, doors and links, plus six player integers.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLevel : MonoBehaviour
{
    public List<int> key;
    public List<int> doorX;
    public List<int> doorY;
    public List<int> link;

    public int[] player = new int[6];
}
