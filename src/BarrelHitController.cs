/*
 * When a Player-tagged object enters this trigger, removes this barrel's collider from every
 * FoundationBoundsCollider list, fires Fall on the nearest Animator up the hierarchy, and switches
 * the collider off so the hit happens once.
 */
using UnityEngine;

public class BarrelHitController : MonoBehaviour
{
    Animator animator;
    Collider col;
    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        col = GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            RemoveFromColliderList();
            animator.SetTrigger("Fall");
            col.enabled = false;
        }
    }

    public void RemoveFromColliderList()
    {
        var colliders = FindObjectsOfType<FoundationBoundsCollider>();

        if (colliders != null)
        {
            foreach (var b in colliders)
            {
                b.RemoveColliderFromList(GetComponent<Collider>());
            }
        }

    }
}
