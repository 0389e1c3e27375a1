/*
 * Shows a character's speech bubble. It is either an instruction message that slides in for five
 * seconds and then back out, or a random warning line with a random bark sound and an exclamation
 * icon. Both coroutines share one isRunning flag, so a request made while either message is
 * showing is dropped, not queued. In the tutorial, the character bubble and then the notification
 * bubble pop in half a second apart before the first instruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KendraButtonController : MonoBehaviour
{
    public bool isTutorial = false;

    public TweenPosition instructionTween;
    public Text instructionText;

    public TweenPosition exclamationTween;
    public Text exclamationText;

    public Sprite questionIcon;
    public Sprite exclamationIcon;

    public Image notificationIcon;

    public string instruction;
    public bool isRunning;

    [SerializeField] private TweenScaleController characterBubble;
    [SerializeField] private TweenScaleController notificationBubble;

    public string[] damageStrings = new string[]
    {
        "Try not to break everything, ok?",
        "Be careful! This stuff is expensive!",
        "You gotta watch where you're going!",
        "Whoa! Watch out! Gotta be more careful!"
    };
    void Start()
    {
        // Turns the NEWLINE markers in the inspector text into single line breaks.
        instruction = instruction.Replace("NEWLINE", "\n");

        notificationIcon.sprite = questionIcon;
        if (!isTutorial)
        {
            ShowInstruction();
        }
        else
        {
            StartCoroutine(DoStartActions());
        }
    }

    IEnumerator DoStartActions()
    {
        yield return new WaitForSeconds(0.5f);
        characterBubble.Show();
        yield return new WaitForSeconds(0.5f);
        notificationBubble.Show();
        yield return new WaitForSeconds(0.5f);
        ShowInstruction();
    }

    public void ShowInstruction()
    {
        if (!isRunning) StartCoroutine(Instruction());
    }

    IEnumerator Instruction()
    {
        isRunning = true;
        instructionText.text = instruction;
        notificationIcon.sprite = questionIcon;

        instructionTween.PlayForward_FromBeginning();
        
        yield return new WaitForSeconds(5f);
        
        instructionTween.PlayReverse_FromBeginning();
        
        // Waits for the reverse tween's duration so isRunning stays set until the bubble has fully
        // left.
        yield return new WaitForSeconds(instructionTween.duration);
        isRunning = false;
    }

    public void ShowExclamation()
    {
        if (!isRunning) StartCoroutine(Exclamation());

    }

    IEnumerator Exclamation()
    {
        isRunning = true;
        PlayRandomBark();
        exclamationText.text = GetRandomDamageString();

        notificationIcon.sprite = exclamationIcon;
        exclamationTween.PlayForward_FromBeginning();
        // Unlike the instruction, the exit wait here is a fixed 1 second rather than the tween's
        // duration.
        yield return new WaitForSeconds(4f);

        exclamationTween.PlayReverse_FromBeginning();
        yield return new WaitForSeconds(1f);
        notificationIcon.sprite = questionIcon;
        isRunning = false;
    }

    void PlayRandomBark()
    {
        string[] barkTypes = new string[]
        {
            "Bark1",
            "Bark2",
            "Bark3"
        };

        AudioManager.instance.PlayRandomAudio(barkTypes);
    }

    string GetRandomDamageString()
    {
        // The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
        // be chosen; an empty array would make the indexing throw.
        int rnd = Random.Range(0, damageStrings.Length);
        return damageStrings[rnd];
    }
}
