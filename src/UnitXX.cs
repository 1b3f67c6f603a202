/*
 * Links a collider object to its owner, which it can destroy or locate.
 */
using UnityEngine;

public class UnitXX : MonoBehaviour
{
    public GameObject parent;

    public void delete()
    {
        Destroy(parent);
    }

    public Vector3 GetPosition()
    {
        return parent.transform.position;
    }
}
