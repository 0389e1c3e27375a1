/*
 * Fires the inspector's good or bad reaction trigger and starts the feedback controller's staged
 * reveal as a coroutine on this object.
 */
using UnityEngine;

public class FemaleInspectorFeedback : MonoBehaviour {

    private Animator anim;
    public FeedbackController feedback;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void Show()
    {
        StartCoroutine(feedback.ShowFeedBack());
    }

    internal void ShowFeedback(bool isGood)
    {
        string trigger = isGood ? "Show" : "ShowBad";
        anim.SetTrigger(trigger);
        Show();
    }
}
