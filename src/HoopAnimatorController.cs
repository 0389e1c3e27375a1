/*
 * Plays the hoop's Swish animation, a firework and one random score sound each time the scene's
 * SwishChecker raises Swish. The handler is removed on disable, so a disabled hoop does not react.
 */
using UnityEngine;

public class HoopAnimatorController : MonoBehaviour
{
    private Animator anim;
    private SwishChecker swishChecker;
    [SerializeField] private ParticleSystem firework;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        swishChecker = FindObjectOfType<SwishChecker>();
    }

    private void OnEnable()
    {
        // The subscription is made on each enable, after Awake has found the SwishChecker.
        swishChecker.Swish += PlayHoopAnimation;
    }

    private void PlayHoopAnimation()
    {
        anim.SetTrigger("Swish");
        firework.Play();
        PlayRandomSound();
    }

    private void PlayRandomSound()
    {
        string[] scoreSounds = new string[] { "Basketball Score", "Basketball Score 01", "Basketball Score 02" };
        AudioManager.instance.PlayRandomAudio(scoreSounds);
    }

    private void OnDisable()
    {
        // Mirrors the enable-time subscription, so repeated enables do not stack handlers.
        swishChecker.Swish -= PlayHoopAnimation;
    }
}
