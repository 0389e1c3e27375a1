/*
 * A swinging obstacle takes two player hits. Each hit plays particles and can add a damage point.
 * The first plays "Swing1"/"Hit1", and the second plays "Swing2"/"Hit2" and then turns off the
 * collider.
 */
using UnityEngine;

public class SwingHitController : MonoBehaviour
{
    [SerializeField]
    private Animator anim;

    private bool firstHit = false;
    public ParticleSystem damage;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            damage.Play();

            if (ScoreManager.instance != null)
            {
                KendraButtonController kendra = FindObjectOfType<KendraButtonController>();
                if (!kendra.isRunning) kendra.ShowExclamation();
                ScoreManager.instance.damagePoints++;
            }

            // On the second contact firstHit is already true, so this branch runs and disables the
            // BoxCollider, ending further hits.
            if (firstHit)
            {
                AudioManager.instance.Play("Swing2");
                anim.SetTrigger("Hit2");
                GetComponent<BoxCollider>().enabled = false;
                return;
            }

            AudioManager.instance.Play("Swing1");
            anim.SetTrigger("Hit1");
            firstHit = true;
        }
    }
}
