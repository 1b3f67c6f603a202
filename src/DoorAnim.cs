using UnityEngine;

/// <summary>
/// Opens a door once every key linked to it has been picked up.
/// </summary>
public class DoorAnim : MonoBehaviour {
    private int key_count;

    public void SetKeyCount(int count) {
        key_count = count;
    }

    /// <summary>
    /// Called once for each linked key the ball picks up; the last one triggers "open".
    /// </summary>
    public void InsertKey() {
        key_count--;
        if (key_count == 0) {
            GetComponent<Animator>().SetTrigger("open");
        }
    }
}
