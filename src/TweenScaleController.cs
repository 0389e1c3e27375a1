/*
 * Lets callers grow or shrink the object with its required TweenScale and switch it on or off.
 */
using UnityEngine;

[RequireComponent(typeof(TweenScale))]
public class TweenScaleController : MonoBehaviour
{
    TweenScale tweenScale;

    void Awake()
    {
        tweenScale = GetComponent<TweenScale>();
    }

    void Start()
    {
        // Starts the object at the tween's from scale so the first Show grows it from there.
        transform.localScale = tweenScale.from;
    }

    public void Show()
    {
        tweenScale.PlayForward_FromBeginning();
    }

    public void Hide()
    {
        tweenScale.PlayReverse_FromBeginning();
    }

    public void TurnOffGameObject()
    {
        gameObject.SetActive(false);
    }

    public void TurnOnGameObject()
    {
        gameObject.SetActive(true);
    }
}
