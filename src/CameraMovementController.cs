/*
 * Moves the main camera along a row of job positions with arrow buttons or swipes. Each step
 * tweens between preset transforms, playing the new job's button tween forward and the old one's
 * in reverse. The index is saved in PlayerPrefs under "Job" so the screen reopens where it was
 * left. CheckExtremes hides the arrow that would go past either end, and each step turns the
 * opposite arrow back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMovementController : MonoBehaviour
{
    private TweenPosition cameraTweenPosition;
    [SerializeField] private Transform[] cameraPositions;
    [SerializeField] private TweenPosition[] jobButtons;
    [SerializeField] private int currentJobIndex;

    [SerializeField] private GameObject leftButton;
    [SerializeField] private GameObject rightButton;

    private void Awake()
    {
        cameraTweenPosition =  Camera.main.GetComponent<TweenPosition>();
        // The static event is left in OnDestroy, so it never calls back into a destroyed instance.
        SwipeDetector.OnSwipe += SwipeDetector_OnSwipe;
    }

    private void SwipeDetector_OnSwipe(SwipeData data)
	{
        // Swipe directions are inverted: a left swipe moves to the next job on the right.
        if (data.Direction == SwipeDirection.Left)
            { GoRight(); }
        else if (data.Direction == SwipeDirection.Right)
            { GoLeft(); }
	}

    private void OnDestroy()
    {
        SwipeDetector.OnSwipe -= SwipeDetector_OnSwipe;
    }

    void Start()
    {
        HideAllButtons();
        if (!PlayerPrefs.HasKey("Job"))
        {
            PlayerPrefs.SetInt("Job", 0);
            currentJobIndex = 0;
        }
        else
        {
            // The stored index is used without a range check, so it must be valid for both
            // cameraPositions and jobButtons.
            currentJobIndex = PlayerPrefs.GetInt("Job");
        }
        // The first placement snaps the camera without a tween.
        Camera.main.transform.position = cameraPositions[currentJobIndex].position;
        CheckExtremes();
        ShowButtons(currentJobIndex);
    }

    private void HideAllButtons()
    {
        for (int i = 0; i < jobButtons.Length; i++)
        {
            HideButtons(i);
        }
    }

    private void ShowButtons(int i)
    {
        jobButtons[i].PlayForward_FromBeginning();
    }

    private void HideButtons(int i)
    {
        jobButtons[i].PlayReverse_FromBeginning();
    }

    public void PlayTweenTo(Vector3 to)
    {
        // The tween starts from the current position, so a step taken mid-tween continues from
        // where the camera is.
        cameraTweenPosition.from = Camera.main.transform.position;
        cameraTweenPosition.to = to;
        cameraTweenPosition.PlayForward_FromBeginning();
    }

    public void GoRight()
    {
        if (!leftButton.activeInHierarchy)
        {
            leftButton.SetActive(true);
        }
        // At the last index nothing moves; with 3 positions at index 2, CheckExtremes then hides
        // the right arrow.
        if (currentJobIndex < cameraPositions.Length - 1)
        {
            HideButtons(currentJobIndex);
            currentJobIndex += 1;
            PlayerPrefs.SetInt("Job", currentJobIndex);
            PlayTweenTo(cameraPositions[currentJobIndex].position);
            ShowButtons(currentJobIndex);
        }
        CheckExtremes();
    }


    private void CheckExtremes()
	{
        // With only one position, both arrows end up hidden.
        if (currentJobIndex == cameraPositions.Length - 1)
        {
            rightButton.SetActive(false);
        }

        if (currentJobIndex == 0)
        {
            leftButton.SetActive(false);
        }
    }

    public void GoLeft()
    {
        if (!rightButton.activeInHierarchy)
        {
            rightButton.SetActive(true);
        }
        // At index 0 nothing moves and the left arrow is hidden again.
        if (currentJobIndex >= 1)
        {
            HideButtons(currentJobIndex);
            currentJobIndex -= 1;
            PlayerPrefs.SetInt("Job", currentJobIndex);
            PlayTweenTo(cameraPositions[currentJobIndex].position);
            ShowButtons(currentJobIndex);
        }
        CheckExtremes();
    }
}
