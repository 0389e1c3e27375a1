/*
 * Shows and hides a tutorial hint made of a fading background, a sliding arrow and an instruction
 * text. Start puts each element at its tween's starting state. ShowPanel reveals them one after
 * another after a one-second delay and sets IsShowing last. HidePanel plays the tweens in reverse,
 * but only while IsShowing is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialInfoPanelController : MonoBehaviour
{
    [SerializeField]
    private TweenAlpha background;
    [SerializeField]
    private TweenPosition arrow;
    [SerializeField]
    private Text instruction;

    public bool IsShowing { get; private set; }

    void Start()
    {
        InitializeBackgroundImageAlpha();
        InitializeArrowPosition();
        instruction.gameObject.SetActive(false);
    }

    void InitializeArrowPosition()
    {
        arrow.gameObject.SetActive(false);
        // The arrow is placed at the tween's start point so the first forward play does not jump.
        arrow.GetComponent<Transform>().localPosition = arrow.from;
    }

    void InitializeBackgroundImageAlpha()
    {
        Image image = background.GetComponent<Image>();
        Color color = image.color;
        // The tween's from value is used as the starting alpha.
        color.a = background.from;
        image.color = color;
    }

    public void ShowPanel()
    {
        StartCoroutine(ShowPanelRoutine());
    }

    IEnumerator ShowPanelRoutine()
    {
        yield return new WaitForSeconds(1f);
        background.PlayForward_FromBeginning();
        arrow.gameObject.SetActive(true);
        arrow.PlayForward_FromBeginning();
        yield return new WaitForSeconds(0.25f);
        instruction.gameObject.SetActive(true);
        // IsShowing turns true only 1.25 s after ShowPanel, so a HidePanel call before then does
        // nothing.
        IsShowing = true;
    }

    public void HidePanel()
    {
        if (IsShowing)
            StartCoroutine(HidePanelRoutine());
    }

    IEnumerator HidePanelRoutine()
    {
        instruction.gameObject.SetActive(false);
        background.PlayReverse_FromBeginning();
        arrow.PlayReverse_FromBeginning();
        // The arrow is switched off 0.2 s before its reverse tween ends; with a 0.5 s duration,
        // that is 0.3 s.
        yield return new WaitForSeconds(arrow.duration - 0.2f);
        arrow.gameObject.SetActive(false);
        IsShowing = false;
    }
}
