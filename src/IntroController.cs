/*
 * Runs the intro screen: it hides the shared main button when a UI manager exists, triggers the
 * greeting animation, and fades in the panel and body text with the intro string. After about two
 * more seconds it fades in the tap prompt and enables a full-screen button. That button's handler
 * plays a click sound and loads the named scene, so the intro cannot be skipped before then.
 */
using Calnoro.SkillArcade;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class IntroController : MonoBehaviour
{
    public Animator animator;

    public IntroSceneStaticData introSceneStaticData;
    public Text introText;

    public TweenAlpha panel;
    public TweenAlpha bodyText;
    public TweenAlpha tapText;
    public Button screenButton;

    private void Start()
    {
        // The null check lets the intro run when no UI manager instance exists.
        if (SkillArcadeUIManager.instance != null)
        {
            SkillArcadeUIManager.instance.HideMainButton();
        }
        screenButton.gameObject.SetActive(false);
        introSceneStaticData.introString = introSceneStaticData.introString.Replace("NEWLINE", "\n\n");
        animator.SetTrigger("Greet");
        StartCoroutine(StartIntro());
    }

    IEnumerator StartIntro()
    {
        yield return new WaitForSeconds(0.1f);
        panel.PlayForward_FromBeginning();
        bodyText.PlayForward_FromBeginning();
        introText.text = introSceneStaticData.introString;
        yield return new WaitForSeconds(2f);
        tapText.PlayForward_FromBeginning();
        screenButton.gameObject.SetActive(true);
    }

    public void GoToScene(string scene)
    {
        AudioManager.instance.Play("Button Press");
        SceneChanger.instance.LoadScene(scene);
    }
}
