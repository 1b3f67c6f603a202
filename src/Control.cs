/*
 * Declares the contract for a source that supplies a movement vector.
 */
using UnityEngine;

public interface Control {
    Vector3 GetMove();
}
