using UnityEngine;

/// <summary>
/// Scrolls its RectTransform up at scrollSpeed units a second; ResetScroll puts it back where it
/// started.
/// </summary>
public class AutoScroll : MonoBehaviour
{
    [SerializeField] private float scrollSpeed = 50f;

    private RectTransform rectTransform;
    private Vector2 startPosition;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        startPosition = rectTransform.anchoredPosition;
    }

    private void Update()
    {
        rectTransform.anchoredPosition += new Vector2(0f, scrollSpeed * Time.deltaTime);
    }

    public void ResetScroll()
    {
        rectTransform.anchoredPosition = startPosition;
    }
}
