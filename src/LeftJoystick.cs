/*
 * Reads a UI joystick and pushes each clamped axis value, through the X and Y setters, into
 * whichever of three excavator controllers are assigned. A drag maps the pointer to -1..1, moves
 * the knob and prints the rounded values in a child text. Releasing resets everything to zero.
 * Start must run first, because it caches the background, knob and text child.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class LeftJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    private Image bgImage;
    private Image joyStickImage;
    private Text pointText;
    public Vector2 InputPoint { get; set; }
    private float x;
    public float X
    {
        get
        {
            return x;
        }
        // Clamps the value to -1..1 and then forwards it to each non-null target, so assigning X
        // is what drives the controllers.
        set
        {
            x = value;
            if (x > 1) x = 1;
            if (x < -1) x = -1;
            if (excavator != null)
            {
                excavator.leftJoystickX = x;
            }
            if (ik != null)
            {
                ik.leftJoystickX = x;
            }
            if (bg != null)
                bg.leftJoystickX = x;
        }
    }
    private float y;
    public float Y
    {
        get
        {
            return y;
        }
        set
        {
            y = value;
            if (y > 1) y = 1;
            if (y < -1) y = -1;
            if (excavator != null)
            {
                excavator.leftJoystickY = y;
            }
            if (ik != null)
            {
                ik.leftJoystickY = y;
            }
            if (bg != null)
                bg.leftJoystickY = y;
        }
    }
    public ExcavatorAnimator excavator;
    public IKAnimator ik;
    public BigExcavator bg;


    // Use this for initialization
    void Start()
    {
        bgImage = GetComponent<Image>();
        joyStickImage = transform.GetChild(0).GetComponent<Image>();
        pointText = transform.GetChild(1).GetComponent<Text>();

        InputPoint = Vector2.zero;
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 pos = Vector2.zero;
        // normalize
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImage.rectTransform, eventData.position, eventData.pressEventCamera, out pos))
        {
            pos.x = (pos.x / bgImage.rectTransform.sizeDelta.x);
            pos.y = (pos.y / bgImage.rectTransform.sizeDelta.y);

            float x = (bgImage.rectTransform.pivot.x == 1) ? pos.x * 2 + 1 : pos.x * 2 - 1;
            float y = (bgImage.rectTransform.pivot.y == 1) ? pos.y * 2 + 1 : pos.y * 2 - 1;
            InputPoint = new Vector2(x, y);

            // X and Y are set before the unit-circle normalisation. A diagonal such as (1, 1)
            // therefore sends 1 and 1 to the controllers, while the knob is drawn at about (0.71,
            // 0.71).
            X = InputPoint.x;
            Y = InputPoint.y;
            InputPoint = (InputPoint.magnitude > 1) ? InputPoint.normalized : InputPoint;
            // Move joystick Image

            joyStickImage.rectTransform.anchoredPosition = new Vector2(
                        InputPoint.x * (bgImage.rectTransform.sizeDelta.x / 3),
                        InputPoint.y * (bgImage.rectTransform.sizeDelta.y / 3));
            // Shows the values rounded to two decimals, one axis per line.
            pointText.text = "X: " + System.Math.Round(X, 2) + System.Environment.NewLine + "Y: " + System.Math.Round(Y, 2);
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }
    //Done Dragging
    public void OnPointerUp(PointerEventData eventData)
    {
        InputPoint = Vector2.zero;
        joyStickImage.rectTransform.anchoredPosition = Vector3.zero;
        // Zeroing through the setters also sends 0 to every assigned controller, so movement stops
        // on release.
        X = 0.0f;
        Y = 0.0f;
        pointText.text = "X: " + System.Math.Round(X, 2) + System.Environment.NewLine + "Y: " + System.Math.Round(Y, 2);
    }
}
