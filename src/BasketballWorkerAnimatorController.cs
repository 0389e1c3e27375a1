using UnityEngine;

public class BasketballWorkerAnimatorController : MonoBehaviour
{
    Animator anim;
    SwishChecker swishChecker;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        swishChecker = FindObjectOfType<SwishChecker>();
    }

    void OnEnable()
    {
        // Subscribes after Awake has found the SwishChecker, again on each enable; OnDisable
        // unsubscribes so a disabled worker stops clapping.
        swishChecker.Swish += PlayClapAnimation;
    }

    void PlayClapAnimation()
    {
        anim.SetTrigger("Clap");
    }

    private void OnDisable()
    {
        swishChecker.Swish -= PlayClapAnimation;
    }
}
