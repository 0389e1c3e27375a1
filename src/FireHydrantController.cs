/*
 * Starts the water particles when a Player-tagged collider enters this trigger, unless they are
 * already playing.
 */
using UnityEngine;

public class FireHydrantController : MonoBehaviour {

    [SerializeField]
    private ParticleSystem water;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!water.isPlaying)
            {
                water.Play();
            }
        }
    }
}
