/*
 * Plays a failure sound, turns off the listed objects, and fades and slides in the fail banner;
 * nothing here hides it again.
 */
using UnityEngine;

public class LevelFailAnimator : MonoBehaviour
{
    public GameObject[] turnOff;
    public TweenAlpha background;
    public TweenAlpha text;
    public TweenPosition left;
    public TweenPosition right;
    public void Fail()
    {
        AudioManager.instance.Play("Task Fail");

        foreach(GameObject item in turnOff)
        {
            item.SetActive(false);
        }

        background.PlayForward_FromBeginning();
        text.PlayForward_FromBeginning();
        left.PlayForward_FromBeginning();
        right.PlayForward_FromBeginning();
    }
}
