/*
 * Changes the tutorial's joystick visuals for each movement segment. The stick and boom segments
 * show a capsule-sprite stick on the left or right, and the bucket and rotate segments swap the
 * right or left stick to a circle sprite. Each segment also turns on a ring graphic and shows an
 * info panel. The circle swaps run as coroutines that hide the stick, wait, change the sprite,
 * then show it again, so the sprite never changes while the stick is visible. All ring objects
 * start inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JoyStickUIController : MonoBehaviour
{
    //Grab the joystick tween scale controllers
    [SerializeField] private TweenScaleController leftJoyStick;
    [SerializeField] private TweenScaleController righJoyStick;

    //Grab the different sprites
    [SerializeField] private Sprite capsule;
    [SerializeField] private Sprite circle;

    [SerializeField] private GameObject leftCapsuleRings;
    [SerializeField] private GameObject leftCircleRings;

    [SerializeField] private GameObject rightCapsuleRings;
    [SerializeField] private GameObject rightCircleRings;

    [SerializeField] private TutorialInfoPanelController leftCapsulePanel;
    [SerializeField] private TutorialInfoPanelController leftCirclePanel;
    [SerializeField] private TutorialInfoPanelController rightCapsulePanel;
    [SerializeField] private TutorialInfoPanelController rightCirclePanel;

    private void Start()
    {
        leftCapsuleRings.SetActive(false);
        leftCircleRings.SetActive(false);
        rightCapsuleRings.SetActive(false);
        rightCircleRings.SetActive(false);
    }

    //Called by tutorial controller for each movement segment
    public void SetStickMovementUI()
    {
        //Get the Image
        Image joyStickImage = leftJoyStick.GetComponent<Image>();
        // The right stick is switched off here and turned back on by the boom segment.
        righJoyStick.TurnOffGameObject();
        //Set the sprite

        SetJoyStickImage(capsule, joyStickImage);
        leftCapsuleRings.SetActive(true);
        leftJoyStick.Show();
        leftCapsulePanel.ShowPanel();
    }

    public void SetBoomMovementUI()
    {
        Image joyStickImage = righJoyStick.GetComponent<Image>();
        //Set the sprite
        SetJoyStickImage(capsule, joyStickImage);

        righJoyStick.TurnOnGameObject();
        rightCapsuleRings.SetActive(true);
        righJoyStick.Show();
        rightCapsulePanel.ShowPanel();
    }

    public void SetBucketMovementUI()
    {
        // The panel appears at once, while the coroutine holds back the stick for 0.75 seconds in
        // total.
        StartCoroutine(BucketMovementRoutine());
        rightCirclePanel.ShowPanel();
    }

    IEnumerator BucketMovementRoutine()
    {
        //Hide the tweener and wait for it to finish
        righJoyStick.Hide();
        rightCapsuleRings.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        Image rightImage = righJoyStick.GetComponent<Image>();
        SetJoyStickImage(circle, rightImage);

        yield return new WaitForSeconds(0.25f);
        rightCircleRings.SetActive(true);
        righJoyStick.Show();
    }

    public void SetRotateMovementUI()
    {
        StartCoroutine(RotateMovementRoutine());
        leftCirclePanel.ShowPanel();
    }

    IEnumerator RotateMovementRoutine()
    {
        //Hide the tweener and wait for it to finish
        leftJoyStick.Hide();
        // The rings for the old shape go off at once, before the delay.
        leftCapsuleRings.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        Image leftImage = leftJoyStick.GetComponent<Image>();
         
        SetJoyStickImage(circle, leftImage);
        yield return new WaitForSeconds(0.25f);
        leftCircleRings.SetActive(true);
        leftJoyStick.Show();
    }

    /// <summary>
    /// Hides only the four info panels; the sticks and ring graphics keep their state.
    /// </summary>
    internal void HideAllUI()
    {
        leftCapsulePanel.HidePanel();
        leftCirclePanel.HidePanel();
        rightCapsulePanel.HidePanel();
        rightCirclePanel.HidePanel();
    }

    void SetJoyStickImage(Sprite sprite, Image image)
    {
        image.sprite = sprite;
        // SetNativeSize resizes the image to the new sprite's pixel size, so capsule and circle
        // sticks keep their own proportions.
        image.SetNativeSize();
    }
}
