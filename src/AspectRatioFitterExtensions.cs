/*
 * On Awake, picks the fitter mode from the screen aspect. At 1.8 or wider (2160/1080 = 2.0) it
 * fits inside the parent; narrower screens such as 16:9 (about 1.78) envelop it.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(AspectRatioFitter))]
public class AspectRatioFitterExtensions : MonoBehaviour
{
    private AspectRatioFitter fitter;

    private void Awake()
    {
        fitter = GetComponent<AspectRatioFitter>();
        float ratio = (float)Screen.width / Screen.height;
        if (ratio >= 1.8f)
            fitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
        else
            fitter.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;

    }
}
