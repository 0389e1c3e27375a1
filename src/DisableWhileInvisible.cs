using UnityEngine;

public class DisableWhileInvisible : MonoBehaviour
{
    private CanvasGroup mCanvas;
    [Tooltip("How visible the element should be to be interactable")]
    public float alphaCutoff;

    // Use this for initialization
    void Start ()
    {
        mCanvas = GetComponent<CanvasGroup>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(mCanvas != null)
        {
            // Checked every frame so fades change interactivity: with a cutoff of 0.5, alpha 0.4
            // takes no clicks.
            mCanvas.interactable = mCanvas.alpha >= alphaCutoff;
            mCanvas.blocksRaycasts = mCanvas.alpha >= alphaCutoff;
        }
	}
}
