/*
 * Plays a "Cut" animation the first time the player enters this trigger, then turns the
 * BoxCollider off so later contact cannot fire it again.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody))]
public class RibbonsController : MonoBehaviour
{
    [SerializeField] Animator animator;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            animator.SetTrigger("Cut");
            GetComponent<BoxCollider>().enabled = false;
        }
    }

}
