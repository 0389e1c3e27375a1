/*
 * Maps pointer drags on a circular UI pad to two axes in the range -1 to 1 and forwards them to
 * whichever excavator is assigned. Pressing starts a drag; releasing centres everything.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class RightJoystick : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {

    Image bgImage;
    Image joyStickImage;
    Text pointText;
    public ExcavatorAnimator excavator;
    public BigExcavator bg;
    public Vector2 InputPoint { get; set; }

    float x;
    /// <summary>
    /// Clamps to -1..1 and pushes the value to the big excavator when one is assigned, otherwise to
    /// the other excavator; one of the two must be set.
    /// </summary>
    public float X
    {
        get { return x; }
        set
        {
            x = value;
            if (x > 1) x = 1;
            if (x < -1) x = -1;

            if (bg != null)
                bg.rightJoystickX = x;

            else
                excavator.rightJoystickX = x;
        }
    }

    float y;
    public float Y
    {
        get { return y; }
        set
        {
            y = value;
            if (y > 1) y = 1;
            if (y < -1) y = -1;

            if (bg != null)
                bg.rightJoystickY = y;

            else
                excavator.rightJoystickY = y;
        }
    }
    void Start () {
        bgImage = GetComponent<Image>();
        // Expects the handle image as the first child and the readout text as the second.
        joyStickImage = transform.GetChild(0).GetComponent<Image>();
        pointText = transform.GetChild(1).GetComponent<Text>();
        InputPoint = Vector2.zero;

    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 pos = Vector2.zero;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImage.rectTransform, eventData.position, eventData.pressEventCamera, out pos))
        {
            // The local point is measured from the pivot, so dividing by the size gives a
            // fraction; with pivot 0 and width 200, a local x of 150 becomes 0.75.
            pos.x = (pos.x / bgImage.rectTransform.sizeDelta.x);
            pos.y = (pos.y / bgImage.rectTransform.sizeDelta.y);

            // Maps that fraction onto -1..1: 0.75 * 2 - 1 = 0.5. A pivot of 1 gives a range of
            // -1..0 instead, so it adds 1 rather than subtracting it.
            float x = (bgImage.rectTransform.pivot.x == 1) ? pos.x * 2 + 1 : pos.x * 2 - 1;
            float y = (bgImage.rectTransform.pivot.y == 1) ? pos.y * 2 + 1 : pos.y * 2 - 1;

            InputPoint = new Vector2(x, y);
            // The axes are sent before the length is capped, so each axis is clamped alone and a
            // corner such as (1, 1) reaches the excavator unchanged.
            X = InputPoint.x;
            Y = InputPoint.y;
            // Caps only the handle position to the unit circle: (1, 1) becomes about (0.71, 0.71).
            InputPoint = (InputPoint.magnitude <= 1) ? InputPoint : InputPoint.normalized;
            
            //MOVE HANDLE
            joyStickImage.rectTransform.anchoredPosition = new Vector2(InputPoint.x * (bgImage.rectTransform.sizeDelta.x  / 3), InputPoint.y * (bgImage.rectTransform.sizeDelta.y / 3));
            
            //// SET TEXT TO DISPLAY POINT
            pointText.text = "X: " + Math.Round(X, 2) + Environment.NewLine + "Y: " + Math.Round(Y, 2);

        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A plain press is treated as a drag at that point, so a tap moves the handle at once.
        OnDrag(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        InputPoint = Vector2.zero;
        joyStickImage.rectTransform.anchoredPosition = Vector3.zero;
        X = 0;
        Y = 0;

        // SET TEXT TO DISPLAY POINT
        pointText.text = "X: " + Math.Round(X, 2) + Environment.NewLine + "Y: " + Math.Round(Y, 2);
    }

}
