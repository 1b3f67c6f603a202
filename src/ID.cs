/*
 * Per-hazard component that holds a grid cell and a type, with helpers Editor calls to reverse the
 * spin, turn the Yaxis part or hide it.
 */
using UnityEngine;

public class ID : MonoBehaviour
{

    public int x, y, type;
    public GameObject obj, Yaxis;

    public void negetiveRotationRound()
    {
        obj.GetComponent<Round>().value = -30;
    }

    public void makeSingle()
    {
        Yaxis.SetActive(false);
    }


    public void negetiveRotationTrap()
    {
        obj.GetComponent<Trap>().speed = -120;
    }

    public void rotate()
    {
        Yaxis.transform.Rotate(0, 90, 0);
    }
}
