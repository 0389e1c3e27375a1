/*
 * When the player touches a drone, its animator stops and the object holding that animator is
 * destroyed 0.75 seconds later; scoring effects run only if a ScoreManager exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroneHitController : MonoBehaviour
{
    private Animator animator;

    [SerializeField]
    private ParticleSystem droneExplode;
    
    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            animator.enabled = false;

            // Plays the explosion and sound, shows the button controller's exclamation unless it
            // is already running, and adds one damage point.
            if(ScoreManager.instance != null)
            {
                droneExplode.Play();
                AudioManager.instance.Play("Drone_Explode");
                
                var kendra = FindObjectOfType<KendraButtonController>();
                if (!kendra.isRunning)
                {
                    kendra.ShowExclamation();
                }

                ScoreManager.instance.damagePoints++;
            }

            StartCoroutine(DestroyDrone());
        }
    }

    private IEnumerator DestroyDrone()
    {
        yield return new WaitForSeconds(0.75f);
        Destroy(animator.gameObject);
    }
}
