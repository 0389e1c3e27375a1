/*
 * Fires a good or bad Animator trigger, then starts the linked SimpleFeedbackController's feedback
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusInspectorFeedback : MonoBehaviour
{
	Animator anim;

	public SimpleFeedbackController feedback;

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	public void Show()
	{
		StartCoroutine(feedback.ShowFeedBack());
	}

	internal void ShowFeedback (bool isGood)
	{
		string tName = isGood ? "Show" : "ShowBad";
		anim.SetTrigger(tName);
		Show();
	}
}
