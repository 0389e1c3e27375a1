/*
 * Relays the player's enter and exit on one slide trigger to the scene's SlideAnimatorController,
 * tagged by the slide it stands for. Entering also plays damage sound and particles and, when a
 * ScoreManager exists, shows the helper exclamation and adds a damage point.
 */
using UnityEngine;

public class SlideHitController : MonoBehaviour
{
    public ParticleSystem damage;
    [SerializeField]
    private SlideCollider currentSlide;
    private SlideAnimatorController slideAnimatorController;

    private void Awake()
    {
        // Takes the first SlideAnimatorController found in the scene, so each slide reports to the
        // same one.
        slideAnimatorController = FindObjectOfType<SlideAnimatorController>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            AudioManager.instance.Play("Damage Metal");
            slideAnimatorController.Hit(currentSlide);
            damage.Play();

            if (ScoreManager.instance != null)
            {
                KendraButtonController kendra = FindObjectOfType<KendraButtonController>();
                // The exclamation is shown only while the KendraButtonController is not already
                // running.
                if (!kendra.isRunning) kendra.ShowExclamation();
                ScoreManager.instance.damagePoints++;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            slideAnimatorController.Exit(currentSlide);
        }
    }
}
