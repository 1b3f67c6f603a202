/*
 * Works as an on-screen joystick. Pressing or dragging maps the touch point to a vector of length
 * at most 1 in the static position and moves the child knob to match. Releasing resets both to
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class PlayerMovement : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    private Image holder;
    private Image knob;
    public static bool IS_PRESSED = false;
    public static Vector2 position = new Vector2();
    private float x, y;
    private float max;
    private float scale;

    void Start()
    {
        holder = GetComponent<Image>();
        knob = transform.GetChild(0).gameObject.GetComponent<Image>();
        scale = 2.0f / holder.rectTransform.sizeDelta.x;
        // The knob travels at most half the image width minus 30 from the centre.
        max = holder.rectTransform.sizeDelta.x / 2 - 30;
    }

    public void OnDrag(PointerEventData data)
    {
        Vector2 pos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(holder.rectTransform, data.position, data.pressEventCamera, out pos))
        {
            // Both axes use the width-based scale. Example: in a 200-wide image, local x 150
            // becomes 1.5 here and 0.5 after subtracting 1.
            pos.x *= scale;
            pos.y *= scale;

            position = new Vector2(pos.x - 1, pos.y - 1);
            position = position.magnitude > 1 ? position.normalized : position;
            knob.rectTransform.anchoredPosition = new Vector2(position.x*max, position.y*max);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IS_PRESSED = true;
        OnDrag(eventData);
        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        IS_PRESSED = false;
        position = new Vector3(0, 0, 0);
        knob.rectTransform.anchoredPosition = new Vector3(0, 0, 0);
           
    }
  }
