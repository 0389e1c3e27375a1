/*
 * Plays a completion banner: the background and text fade in while two side pieces slide in.
 * Complete turns off the listed objects and leaves the banner up. A tutorial step shows custom
 * feedback and reverses the tweens after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteAnimator : MonoBehaviour
{
    public GameObject[] turnOff;
    public TweenAlpha background;
    public TweenAlpha text;
    public TweenPosition left;
    public TweenPosition right;

    public void Complete()
    {
        text.GetComponent<Text>().text = "COMPLETE!";
        AudioManager.instance.Play("Task Complete");

        foreach (GameObject item in turnOff)
        {
            item.SetActive(false);
        }

        ShowPanel();
    }
    void ShowPanel()
    {
        background.PlayForward_FromBeginning();
        text.PlayForward_FromBeginning();
        left.PlayForward_FromBeginning();
        right.PlayForward_FromBeginning();
    }

    void HidePanel()
    {
        right.PlayReverse_FromBeginning();
        left.PlayReverse_FromBeginning();
        text.PlayReverse_FromBeginning();
        background.PlayReverse_FromBeginning();
    }

    public void TutorialStepComplete(string feedbackString)
    {
        AudioManager.instance.Play("Task Complete");
        text.GetComponent<Text>().text = feedbackString;

        ShowPanel();

        // Invoke finds HidePanel by name, so renaming that method silently stops the auto-hide.
        Invoke("HidePanel", 2f);
    }
}
