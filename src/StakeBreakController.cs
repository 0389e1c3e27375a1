/*
 * Breaks a stake once when the player touches it: it plays a sound and fires the parent animator's
 * "Break" trigger.
 */
using UnityEngine;

public class StakeBreakController : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponentInParent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            AudioManager.instance.Play("Break Stake");

            anim.SetTrigger("Break");
            // Turning off the BoxCollider stops later contacts from playing the break again.
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}
