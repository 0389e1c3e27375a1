/*
 * When a Player-tagged collider enters, it triggers Hit on the parent Animator. In a scored scene
 * it also adds one damage point and shows the KendraButtonController exclamation unless that
 * controller is running.
 */
using UnityEngine;

public class IBeamHitCollider : MonoBehaviour
{
    private Animator animator;

    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            animator.SetTrigger("Hit");

            if (ScoreManager.instance != null)
            {
                KendraButtonController kendraController = FindObjectOfType<KendraButtonController>();
                if (!kendraController.isRunning)
                {
                    kendraController.ShowExclamation();
                }                
                ScoreManager.instance.damagePoints += 1;
            }
        }
    }
}
