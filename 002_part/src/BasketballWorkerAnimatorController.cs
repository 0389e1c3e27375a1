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

    void Start()
    {
        // Subscribes after Awake has found the SwishChecker; OnDisable unsubscribes so a disabled
        // worker stops clapping.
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
