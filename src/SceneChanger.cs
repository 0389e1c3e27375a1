/*
 * Fades the screen with a tween before loading a scene by name or by build index, and plays the
 * tween forward when a scene opens. The first instance becomes the shared instance; later copies
 * destroy themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour {

	public TweenAlpha fade;
	string nextScene;
    int nextSceneIndex;

	CanvasGroup canvasGroup;

	//SINGLETON
	public static SceneChanger instance;

	void Awake()
	{
        if (instance == null)
        {
            instance = this;
            canvasGroup = GetComponentInChildren<CanvasGroup>();
            // The canvas starts fully opaque so the scene opens covered, and Start then plays the
            // tween forward.
            canvasGroup.alpha = 1;
        }

        else
        {
            Destroy(gameObject);
        }
	}

	void Start()
	{

		FadeOut();
	
	}

	public void LoadScene(string scene)
    {
		nextScene = scene;
		StartCoroutine(FadeAndLoadScene());
	}

    public void LoadScene(int index)
    {
        nextSceneIndex = index;
        StartCoroutine(FadeWithIndex());
    }

    public IEnumerator FadeWithIndex()
    {
        FadeIn();
        // The load waits exactly the tween's duration, on scaled time, so the fade finishes before
        // the scene changes.
        yield return new WaitForSeconds(fade.duration);
        SceneManager.LoadScene(nextSceneIndex);
    }

    public IEnumerator FadeAndLoadScene()
    {
        FadeIn();
        yield return new WaitForSeconds(fade.duration);
        SceneManager.LoadScene(nextScene);
    }

    public void FadeOut()
    {
        fade.PlayForward_FromBeginning();
    }

    public void FadeIn()
    {
        fade.PlayReverse_FromBeginning();
    }

}
