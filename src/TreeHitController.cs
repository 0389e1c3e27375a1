using UnityEngine;

/// <summary>
/// Shakes a tree and plays particles and sound whenever a "Bit" or the player touches it. When a
/// ScoreManager exists, it also shows the helper exclamation and adds a quarter damage point.
/// </summary>
public class TreeHitController : MonoBehaviour
{
    [SerializeField]
    private Animator anim;

    [SerializeField]
    private ParticleSystem particles;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bit") || other.CompareTag("Player"))
        {
            anim.SetTrigger("Hit");
            particles.Play();
            AudioManager.instance.Play("TreeHit");

            if (ScoreManager.instance != null)
            {
                KendraButtonController kendra = FindObjectOfType<KendraButtonController>();
                if (!kendra.isRunning) kendra.ShowExclamation();
                // Each hit adds 0.25, so four hits count as one damage point.
                ScoreManager.instance.damagePoints += .25f;
            }
        }
    }
}
