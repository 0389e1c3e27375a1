/*
 * Turns pointer presses and drags on a UI joystick into X and Y values from -1 to 1. It moves the
 * knob image to match and snaps it back to centre on release. Dead zones are applied when the
 * values are read. Horizontal input is zeroed for some sticks: in the tutorial this depends on the
 * current step and the stick's side, and otherwise on the stored control scheme. Start must run
 * before any pointer event, because it caches the images and the controls setting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class JoyStickController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    [SerializeField] private bool isTutorial;
    [SerializeField] private Side currentSide;

    private Image joyStickParentImage;
    private Image joyStickImage;
    private Vector2 inputPoint;
    /// <summary>
    /// The dead zones are applied in the X and Y getters, not on assignment, so the stored value
    /// stays raw; with 0.2, a reading of 0.15 reads back as 0.
    /// </summary>
    [Range(0.0f, 0.9f)] [SerializeField] private float XdeadZoneRadius;
    [Range(0.0f, 0.9f)] [SerializeField] private float YdeadZoneRadius;
    private float x;
    private float y;
    public float X
    {
        get
        {
            if(Mathf.Abs(x) < this.XdeadZoneRadius)
            {
                return 0.0f;
            }

            return x; 
        }
        set { x = value; }
    }
    public float Y
    {
        get
        {
            if(Mathf.Abs(y) < this.YdeadZoneRadius)
            {
                return 0.0f;
            }

            return y;
        }
        set { y = value; }
    }

    private bool isTouchingControls;
    public bool IsTouchingControls { get { return isTouchingControls; } set { isTouchingControls = value; } }

    int controls;
    void Start()
    {
        // The control scheme is read only here and in the tutorial Rotate branch, so outside the
        // tutorial a later change is not seen until the next Start.
        controls = PlayerPrefs.GetInt("Controls");
        joyStickParentImage = GetComponent<Image>();
        joyStickImage = transform.GetChild(0).GetComponent<Image>();
        inputPoint = Vector2.zero;
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 pos = Vector2.zero;
        // normalize
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(joyStickParentImage.rectTransform, eventData.position, eventData.pressEventCamera, out pos))
        {
            pos.x = (pos.x / joyStickParentImage.rectTransform.sizeDelta.x);
            pos.y = (pos.y / joyStickParentImage.rectTransform.sizeDelta.y);

            // Maps the local point to -1..1 around the centre: with pivot 0, a point halfway
            // across (0.5) gives 0.5*2-1 = 0; with pivot 1 the local range is -1..0, so +1 shifts
            // it instead.
            float _X = (joyStickParentImage.rectTransform.pivot.x == 1) ? pos.x * 2 + 1 : pos.x * 2 - 1;
            float _Y = (joyStickParentImage.rectTransform.pivot.y == 1) ? pos.y * 2 + 1 : pos.y * 2 - 1;

            if (isTutorial)
            {
                if (TutorialController.instance.currentStep == TutorialStep.Stick || TutorialController.instance.currentStep == TutorialStep.Boom)
                    _X = 0;
                else if (TutorialController.instance.currentStep == TutorialStep.Bucket)
                {
                    if(currentSide == Side.Left) _X = 0;
                }
                else if (TutorialController.instance.currentStep == TutorialStep.Rotate && currentSide == Side.Right)
                {
                    controls = PlayerPrefs.GetInt("Controls");
                    if(controls == (int)Controls.Simple) _X = 0;
                }
            }

            else
            {
                if(controls == (int)Controls.Simple)
                {
                    // With simple controls, only the left stick keeps horizontal input.
                    _X = (currentSide != Side.Left) ? 0 : _X;
                }

            }

            inputPoint = new Vector2(_X, _Y);
            // Clamps the input to the unit circle so diagonals are no longer than 1; for example,
            // (1, 1) becomes about (0.71, 0.71).
            inputPoint = (inputPoint.magnitude > 1.0f) ? inputPoint.normalized : inputPoint;

            X = inputPoint.x;
            Y = inputPoint.y;

            // Move joystick Image
            joyStickImage.rectTransform.anchoredPosition =
            new Vector2(inputPoint.x * (joyStickParentImage.rectTransform.sizeDelta.x / 3),
                        inputPoint.y * (joyStickParentImage.rectTransform.sizeDelta.y / 3));
        }
    }
    void DoTutorialChecks()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsTouchingControls = true;
        AudioManager.instance.Play("Stick");

        OnDrag(eventData);
    }

    //User is done dragging
    public void OnPointerUp(PointerEventData eventData)
    {
        IsTouchingControls = false;
        AudioManager.instance.Stop("Stick");

        inputPoint = Vector2.zero;
        joyStickImage.rectTransform.anchoredPosition = Vector3.zero;

        Y = 0.0f;
        X = 0.0f;
    }
}
