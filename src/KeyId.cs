/*
 * Carries an id and a highlight object, which can be toggled; it can also destroy its own
 * GameObject.
 */
using UnityEngine;

public class KeyId : MonoBehaviour {
    public int id;
    public GameObject highlight;

    public void Delete()
    {
        Destroy(gameObject);
    }

    public void SetHilight(bool on)
    {
        highlight.SetActive(on);
    }
}
