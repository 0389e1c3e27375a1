/*
 * Handles where a dropped basketball lands. A Basket-tagged hit adds one to the dig controller's
 * Score. A DigCollider hit without a score plays a random boo and flags the ball for reset. Each
 * trigger contact starts a coroutine that destroys the ball and re-shows the scooped pickup when
 * the ball was flagged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasketballDropPrefabController : MonoBehaviour
{
    private bool scored;

    bool shouldReset;
    BasketballDigAndDropController basketballDigAndDropController;
    private void Awake()
    {
        basketballDigAndDropController = FindObjectOfType<BasketballDigAndDropController>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Basket"))
        {
            scored = true;
            basketballDigAndDropController.Score++;
        }

        if (other.CompareTag("DigCollider") && scored == false)
        {
            PlayMissSound();
            shouldReset = true;
        }

        StartCoroutine(DestroyBasketball());
    }

    private void PlayMissSound()
    {
        string[] clips =
        {
            "Boo1",
            "Boo2",
            "Boo3"
        };

        AudioManager.instance.PlayRandomAudio(clips);
    }

    IEnumerator DestroyBasketball()
    {
        // The delay is fixed when the coroutine starts, so a ball that scores after an earlier
        // contact is still destroyed by that contact's 2-second timer.
        float timer;

        if(scored)
        {
            timer = 5;
        }
        else
        {
            timer = 2;
        }

        yield return new WaitForSeconds(timer);

        if (shouldReset)
        {
            basketballDigAndDropController.ResetBall();
        }
        Destroy(this.gameObject);
    }
}
