/*
 * Reacts to trigger contacts on a golf ball. A club sets Roll on the parent Animator; an
 * Obstacle-layer object breaks and hides the ball, then runs the scene's fail actions; a
 * Victory-tagged object starts the win. The three tests are separate, so one collider can match
 * more than one.
 */
using UnityEngine;

public class GolfBallController : MonoBehaviour
{
    private Animator animator;
    [SerializeField] private ParticleSystem ballBreak;
    [SerializeField] private Renderer ballRenderer;
    [SerializeField] private GolfWinController golfWin;

    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Club"))
        {
            animator.SetTrigger("Roll");
        }

        if (other.gameObject.layer == LayerMask.NameToLayer("Obstacle"))
        {
            PlayBooSounds();
            ballBreak.Play();
            // Disabling the animator stops the roll animation where the ball broke.
            animator.enabled = false;
            ballRenderer.enabled = false;            
            FailManager failManager = FindObjectOfType<FailManager>();
            failManager.DoFailActions();
        }

        if (other.CompareTag("Victory"))
        {
            golfWin.Win();
        }
    }

    private void PlayBooSounds()
    {
        string[] soundsList = { "Boo1", "Boo2", "Boo3" };
        AudioManager.instance.PlayRandomAudio(soundsList);
    }
}
