/*
 * Shows the right joystick as a capsule for Simple controls or a circle for Realistic ones, based
 * on the saved "Controls" preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeControlsUI : MonoBehaviour
{
    public Image rightJoyStickParent;
    public Sprite circle, capsule;
    public GameObject rightCapsule, rightCircle;

    private void Awake()
    {
        // Both overlays start hidden so that SetJoyStick only has to enable the matching one.
        rightCapsule.SetActive(false);
        rightCircle.SetActive(false);
    }

    private void Start()
    {
        // A missing key reads as 0, which is Simple.
        if(PlayerPrefs.GetInt("Controls") == (int)Controls.Simple)
        {
            SetJoyStick(Controls.Simple);
        }
        else
        {
            SetJoyStick(Controls.Realistic);
        }
    }

    private void SetJoyStick(Controls controls)
    {
        rightJoyStickParent.sprite = controls != Controls.Simple ? circle : capsule;
        rightJoyStickParent.SetNativeSize();
        if (controls == Controls.Simple)
        {
            rightCapsule.SetActive(true);
        }
        else if (controls == Controls.Realistic)
        {
            rightCircle.SetActive(true);
        }
    }
}
