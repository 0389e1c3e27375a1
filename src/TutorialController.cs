/*
 * Runs a joystick tutorial that starts five seconds after the scene begins and asks for a full
 * push up and down on one axis per step. Update watches the current step's axis and sets max and
 * min once it reaches +0.5 and -0.5. When both are set and the stick is released, it starts a
 * coroutine that clears the flags, shows praise and, 2.5 seconds later, switches the step and its
 * UI. Simple controls go Stick, Boom, Rotate, and realistic controls add Bucket before Rotate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public static TutorialController instance;
    [SerializeField]
    private bool isSimple;
    [SerializeField]
    private JoyStickUIController joyStickUIController;
    [SerializeField]
    private JoyStickController leftJoyStickController;
    [SerializeField]
    private JoyStickController rightJoyStickController;
    [SerializeField]
    private LevelCompleteAnimator levelCompleteAnimator;
    [SerializeField]
    private GameObject[] arrows;

    public TutorialStep currentStep;
    public bool max;
    public bool min;

    void Awake()
    {
        // Single static reference: the last instance to run Awake replaces any earlier one.
        instance = this;

        // Saves the control scheme picked by isSimple to PlayerPrefs, overwriting any earlier
        // choice.
        if (isSimple)
            PlayerPrefs.SetInt("Controls", (int)Controls.Simple);
        else
            PlayerPrefs.SetInt("Controls", (int)Controls.Realistic);
        
        
    }

    void Start()
    {
        SetArrowsState(false);
        // Invoke finds the method by its name string, so renaming StartTutorial breaks this
        // without a compile error. Until it runs, currentStep keeps its initial value.
        Invoke("StartTutorial", 5f);
    }

    void SetArrowsState(bool activate)
    {
        foreach (GameObject arrow in arrows)
        {
            arrow.SetActive(activate);
        }
    }

    void StartTutorial()
    {
        currentStep = TutorialStep.Stick;
        joyStickUIController.SetStickMovementUI();
    }

    void Update()
    {
        switch (currentStep)
        {
            case TutorialStep.Stick:
                if (leftJoyStickController.Y >= 0.5f)
                    max = true;

                if (leftJoyStickController.Y <= -0.5f)
                    min = true;

                // Waiting for release keeps the step from moving on while the stick is still held.
                // Reset runs before the coroutine's first yield, so the flags are cleared in this
                // frame and the coroutine is not started again on the next one.
                if (max && min && !leftJoyStickController.IsTouchingControls)
                    StartCoroutine(BoomTutorial());
                break;
            case TutorialStep.Boom:
                if (rightJoyStickController.Y >= 0.5f)
                    max = true;

                if (rightJoyStickController.Y <= -0.5f)
                    min = true;

                if (min && max && !rightJoyStickController.IsTouchingControls)
                {
                    // Simple controls skip the Bucket step entirely.
                    if (isSimple)
                        StartCoroutine(RotateTutorial());
                    else
                        StartCoroutine(BucketTutorial());
                }
                break;
            case TutorialStep.Bucket:
                // The Bucket step uses the right stick's horizontal axis, not the vertical one the
                // Boom step reads.
                if (rightJoyStickController.X >= 0.5f)
                    max = true;

                if (rightJoyStickController.X <= -0.5f)
                    min = true;

                if (min && max && !rightJoyStickController.IsTouchingControls)
                {
                    StartCoroutine(RotateTutorial());
                }
                break;
            // Rotate and None have no completion check, so the tutorial stays on the last step.
            default:
                break;
        }
    }

    /// <summary>
    /// Timing: a 0.5 s pause, then the message, then 2 s more, so the next step begins 2.5 s after
    /// completion.
    /// </summary>
    IEnumerator BoomTutorial()
    {
        Reset();
        yield return new WaitForSeconds(0.5f);
        levelCompleteAnimator.TutorialStepComplete("NICE JOB!");
        yield return new WaitForSeconds(2f);
        currentStep = TutorialStep.Boom;
        joyStickUIController.SetBoomMovementUI();
    }

    IEnumerator BucketTutorial()
    {
        Reset();
        yield return new WaitForSeconds(0.5f);
        levelCompleteAnimator.TutorialStepComplete("AWESOME!");
        yield return new WaitForSeconds(2f);
        currentStep = TutorialStep.Bucket;
        joyStickUIController.SetBucketMovementUI();
    }

    IEnumerator RotateTutorial()
    {
        Reset();
        yield return new WaitForSeconds(0.5f);
        levelCompleteAnimator.TutorialStepComplete("THAT'S IT!");
        yield return new WaitForSeconds(2f);
        currentStep = TutorialStep.Rotate;
        // The arrows are shown only for the rotate step, having been hidden in Start.
        SetArrowsState(true);
        joyStickUIController.SetRotateMovementUI();
    }

    /// <summary>
    /// Clears both threshold flags so the next step must reach both ends of its own axis again.
    /// </summary>
    void Reset()
    {
        joyStickUIController.HideAllUI();
        max = false;
        min = false;
    }
}
