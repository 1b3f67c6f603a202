/*
 * Computes a screen rectangle for a UI image once at start: the image's size is scaled by the
 * screen's ratio to 1920 by 1080 and centred on its position. IsBelongs then tests whether a point
 * lies inside, edges included.
 */
using UnityEngine;

public class Dimension : MonoBehaviour {

    public UnityEngine.UI.Image panel;
    private float xs, ys, xm, ym;
	
   void Start()
    {
        float width_mulitplier = Screen.width / 1920f;
        float height_mulitplier = Screen.height / 1080f;
        float width = panel.rectTransform.rect.width*width_mulitplier/2f;
        float height = panel.rectTransform.rect.height*height_mulitplier/2f;
        xs = panel.transform.position.x - width;
        xm = panel.transform.position.x + width;
        ys = panel.transform.position.y - height;
        ym = panel.transform.position.y + height;
    }

    public bool IsBelongs(Vector3 point)
    {
        float x = point.x;
        float y = point.y;
        return !(x > xm || x < xs || y > ym || y < ys);
    }
}
