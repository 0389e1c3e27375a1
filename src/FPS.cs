using UnityEngine;
using UnityEngine.UI; // = include UI library

/// <summary>
/// Frame-rate readout that persists across scenes.
/// </summary>
public class FPS : MonoBehaviour {
	public static FPS instance;
	public Text fpsText; // = create UI text
	public float deltaTime = 0.0f;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    void Start(){
		fpsText = GetComponent<Text> ();
	}
	
	// Function to calculate and show FPS
	void Update () {
		// Exponential moving average with weight 0.1; at steady 60 fps deltaTime settles near
		// 0.0167.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
		float fps = (1.0f / deltaTime);
		// Rounded up, so 59.2 shows as 60.
		fpsText.text = Mathf.Ceil(fps).ToString();
	}
}
