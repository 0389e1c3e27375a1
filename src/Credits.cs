/*
 * Drives the credits panel: it is deactivated at start, showing it rewinds any AutoScroll in the
 * scene before playing the tween forward, and hiding plays the tween backwards.
 */
using UnityEngine;

public class Credits : MonoBehaviour
{
    public TweenAlpha creditPanel;

    private void Start()
    {
        TurnOffCredits();
    }

    public void HideCredits()
    {
        creditPanel.PlayReverse_FromBeginning();
    }

    public void ShowCredits()
    {
        AutoScroll autoScroller = FindObjectOfType<AutoScroll>();
        if (autoScroller != null)
        {
            autoScroller.ResetScroll();
        }
        creditPanel.PlayForward_FromBeginning();
    }

    public void TurnOffCredits()
    {
        creditPanel.gameObject.SetActive(false);
    }

    public void TurnOnCredits()
    {
        creditPanel.gameObject.SetActive(true);
    }
}
