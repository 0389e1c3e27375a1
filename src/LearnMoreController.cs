/*
 * Slides a panel in and out by playing the position tween on the same object forward or in
 * reverse.
 */
using UnityEngine;

public class LearnMoreController : MonoBehaviour
{
    TweenPosition learnMorePanel;

    void Awake()
    {
        learnMorePanel = GetComponent<TweenPosition>();
    }

    public void ShowPanel()
    {
        learnMorePanel.PlayForward_FromBeginning();
    }

    public void HidePanel()
    {
        learnMorePanel.PlayReverse_FromBeginning();
    }
}
