/*
 * When a Player-tagged object enters this trigger, fires Float on the nearest Animator up the
 * hierarchy and disables this collider so the trigger fires only once.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody))]
public class BalloonController : MonoBehaviour
{
    Animator animator;

    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            animator.SetTrigger("Float");
            GetComponent<Collider>().enabled = false;
        }
    }
}
