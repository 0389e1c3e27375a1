/*
 * Sets this RectTransform's anchored position to the target's scaled by scaleAmount each frame: a
 * target at (100, 40) with 0.5 gives (50, 20).
 */
using UnityEngine;

public class ScaledFollow : MonoBehaviour
{
    public float scaleAmount;
    public RectTransform followTarget;
    RectTransform mRectTransform;
    void Start()
    {
        mRectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        mRectTransform.anchoredPosition = followTarget.anchoredPosition * scaleAmount;
    }
}
