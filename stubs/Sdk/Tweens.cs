// Plain stand-in for the UI tween components: forward goes from the start value to the end
// value over duration in unscaled time, so panels move while the game is paused; reverse goes
// back. Position and scale are local; alpha goes to the object's CanvasGroup, else to its
// Graphic's colour.
using UnityEngine;
using UnityEngine.UI;

public abstract class Tweener : MonoBehaviour
{
    public float duration = 1;

    float factor;
    float target;

    public void PlayForward_FromBeginning() => Begin(0, 1);

    public void PlayReverse_FromBeginning() => Begin(1, 0);

    void Begin(float start, float end)
    {
        factor = start;
        target = end;
        Apply(factor);
    }

    void Update()
    {
        if (factor == target) return;
        float step = duration > 0 ? Time.unscaledDeltaTime / duration : 1;
        factor = target > factor ? Mathf.Min(target, factor + step) : Mathf.Max(target, factor - step);
        Apply(factor);
    }

    protected abstract void Apply(float t);
}

public class TweenPosition : Tweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float t) => transform.localPosition = Vector3.Lerp(from, to, t);
}

public class TweenScale : Tweener
{
    public Vector3 from;
    public Vector3 to = Vector3.one;

    protected override void Apply(float t) => transform.localScale = Vector3.Lerp(from, to, t);
}

public class TweenAlpha : Tweener
{
    public float from;
    public float to = 1;

    protected override void Apply(float t)
    {
        float alpha = Mathf.Lerp(from, to, t);
        CanvasGroup group = GetComponent<CanvasGroup>();
        Graphic graphic = GetComponent<Graphic>();
        if (group != null) group.alpha = alpha;
        else if (graphic != null) graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, alpha);
    }
}
