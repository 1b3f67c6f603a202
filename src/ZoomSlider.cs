/*
 * The slider sets the camera height while x and z stay as they were at Start. Start seeds the
 * slider from that height, and the static zoom field mirrors the slider value for other code.
 */
using UnityEngine.UI;
using UnityEngine;

public class ZoomSlider : MonoBehaviour
{
    public Camera cmr;
    public Slider slider;

    private float x;
    private float y;
    private float z;
    public static float zoom = 6;

    void Start()
    {
        x = cmr.transform.position.x;
        y = cmr.transform.position.y;
        z = cmr.transform.position.z;

        slider.value = y;
        zoom = slider.value;
    }

    public void OnChange()
    {
        zoom = slider.value;

        cmr.transform.position = new Vector3(x, slider.value, z);
    }

}
