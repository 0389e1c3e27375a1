/*
 * Drives one rolling rock: when the player hits it, the rock stops its animation, plays a sound
 * and particles, and adds to RocksController's destroyed count. Once the particle duration has
 * passed, it removes its parent object, and RocksController scores the level if no rocks are left
 * to roll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RoccerController : MonoBehaviour
{
    [SerializeField] ParticleSystem particle;
    Animator animator;
    RocksController rocksController;
    bool isRunning;

    void Awake()
    {
        animator = GetComponentInParent<Animator>();
        rocksController = FindObjectOfType<RocksController>();
    }

    void OnCollisionEnter(Collision collision)
    {
        // isRunning blocks repeat hits while the destroy sequence runs; it is set before the
        // coroutine's first yield, so it is already true when RockDestroyed raises its event.
        if (collision.transform.CompareTag("Player") && !isRunning)
        {

            StartCoroutine(DestroyRock(transform.parent.gameObject));
            rocksController.RockDestroyed();
        }

    }

    internal void Roll()
    {
        animator.SetTrigger("Roll");
    }

    private IEnumerator DestroyRock(GameObject rock)
    {
        isRunning = true;
        // Freezing the Animator stops the roll on the spot while the particles play.
        animator.speed = 0f;
        PlayRandomRockScoreSound();
        particle.Play();
        RocksController rocksController = FindObjectOfType<RocksController>();
        rocksController.rocksDestroyed++;
        yield return new WaitForSeconds(particle.main.duration);

        // RocksLeft counts rocks not yet rolled, so the score is checked only after the last
        // rolled rock is destroyed.
        if (rocksController.RocksLeft == 0)
        {
            rocksController.CheckScore();
        }

        Destroy(rock);
        isRunning = false;
    }

    void PlayRandomRockScoreSound()
    {
        string[] sounds = { "RoccerScore1", "RoccerScore2", "RoccerScore3" };

        AudioManager.instance.PlayRandomAudio(sounds);
    }
}
