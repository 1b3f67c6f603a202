/*
 * Turns a UI image into a touch area. Pointer down and drag store the touch point, in the image's
 * local coordinates, in the static position, and IS_PRESSED records whether the area is held.
 * Other classes read both statics. Start shows the full or half variant depending on whether
 * gravity is configured.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CameraMovement : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public static bool IS_PRESSED = false;
    public GameObject half;
    public GameObject full;
    private Image holder;
    public static Vector2 position = new Vector2();


        
    void Start()
    {
        holder = GetComponent<Image>();
        position = new Vector2();
        if(full != null && half != null)
        {
            if (GameConfiguration.gravity)
            {
                full.SetActive(true);
                half.SetActive(false);
            }else
            {
                full.SetActive(false);
                half.SetActive(true);
            }
        }
    }

    public void OnDrag(PointerEventData data)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(holder.rectTransform, data.position, data.pressEventCamera, out position);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IS_PRESSED = true;        
        OnDrag(eventData);

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        IS_PRESSED = false;
        
    }
}
