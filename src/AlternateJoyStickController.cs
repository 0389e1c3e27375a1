/*
 * Turns pointer presses and drags on a UI image into X and Y axis values between -1 and 1, and
 * moves a child knob image to match. A pointer down is handled as a drag, and pointer up recenters
 * the knob and zeroes both axes. Each getter reports 0 inside its own dead zone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AlternateJoyStickController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    [SerializeField, Range(0, .9f)] float XdeadZoneRadius;
    [SerializeField, Range(0, .9f)] float YdeadZoneRadius;

    Image joyStickParentImage;
    Image joyStickImage;

    Vector2 inputPoint;

    float x, y;

    public float X
    {
        get
        {
            if (Mathf.Abs(x) < XdeadZoneRadius)
                return 0;

            return x;
        }
        set { x = value; }
    }
    public float Y
    {
        get
        {
            if (Mathf.Abs(y) < YdeadZoneRadius)
                return 0;

            return y;
        }
        set { y = value; }
    }

    void Start()
    {
        joyStickParentImage = GetComponent<Image>();
        joyStickImage = transform.GetChild(0).GetComponent<Image>();

        inputPoint = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 pos = Vector2.zero;

        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(joyStickParentImage.rectTransform, eventData.position, eventData.pressEventCamera, out pos))
        {
            pos.x = pos.x / joyStickParentImage.rectTransform.sizeDelta.x;
            pos.y = pos.y / joyStickParentImage.rectTransform.sizeDelta.y;

            // With a pivot of 0, the normalized position runs 0..1 and *2-1 maps it to -1..1; with
            // a pivot of 1 it runs -1..0 and *2+1 gives the same range.
            var x = joyStickParentImage.rectTransform.pivot.x != 1 ? pos.x * 2 - 1 : pos.x * 2 + 1;
            var y = joyStickParentImage.rectTransform.pivot.y != 1 ? pos.y * 2 - 1 : pos.y * 2 + 1;

            inputPoint = new Vector2(x, y);
            // Points outside the unit circle are scaled to length 1, so a corner drag of (1,1)
            // becomes about (0.71,0.71).
            inputPoint = (inputPoint.magnitude <= 1) ? inputPoint : inputPoint.normalized;

            this.X = inputPoint.x;
            this.Y = inputPoint.y;

            // The knob moves at most a third of the parent's width and height away from its
            // anchor.
            joyStickImage.rectTransform.anchoredPosition = new Vector2(inputPoint.x * (joyStickParentImage.rectTransform.sizeDelta.x / 3),
            inputPoint.y * (joyStickParentImage.rectTransform.sizeDelta.y / 3));
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        inputPoint = Vector2.zero;
        joyStickImage.rectTransform.anchoredPosition = Vector3.zero;

        Y = 0;
        X = 0;
    }
}
