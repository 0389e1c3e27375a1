/*
 * Breaks a rock once a Bit-tagged collider stays in its trigger long enough while the hoe ram
 * runs. A countdown coroutine advances normalizedTime only on frames when the ram is on, so with
 * duration 5 it needs five seconds of running time. Leaving the trigger stops the countdown but
 * keeps the progress. When the countdown finishes, the rock plays its break effects, hides itself,
 * shows the rocks object, removes its collider from every HoeRamCollider and marks its Task
 * complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Task))]
public class HoeRamBreakController : MonoBehaviour
{
    private Task task;
    [SerializeField] private HoeRamAnimatorController hoeRamAnimator;
    [SerializeField] private GameObject rocks;
    [SerializeField] private ParticleSystem rockBreak;
    [SerializeField] private ParticleSystem rockBreaking;
    /// <summary>
    /// Break progress, starting from 0; it keeps its value across exits and re-entries, and the
    /// rock breaks once it passes 1.
    /// </summary>
    public float normalizedTime;
    public float duration = 5f;

    private bool isCountdownRunning;
    private bool isBitInRock;
    private Coroutine breakRoutine;

    void Awake()
    {        
        task = GetComponent<Task>();
    }

    void Start()
    {
        rocks.SetActive(false);
    }

    private void OnTriggerStay(Collider other)
    {
        // isCountdownRunning stops a second countdown from starting on every stay callback, and a
        // finished countdown starts none while the rock breaks.
        if (!isCountdownRunning && normalizedTime <= 1)
        {
            if (other.CompareTag("Bit"))
            {
                breakRoutine = StartCoroutine(Countdown());
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Bit"))
        {
            // Only the countdown stops; normalizedTime keeps its value, so re-entering resumes
            // from there.
            StopCoroutine(breakRoutine);
            isCountdownRunning = false;
        }
    }

    private IEnumerator Countdown()
    {
        isCountdownRunning = true;
        while (normalizedTime <= 1)
        {
            if (hoeRamAnimator.IsOn)
            {
                // For example, at 60 frames a second with duration 5, each running frame adds
                // about 0.0033, so roughly 300 frames pass 1.
                normalizedTime += Time.deltaTime / duration;
                if (!rockBreaking.isPlaying)
                {
                    rockBreaking.Play();
                }
            }
            else
            {
                if (rockBreaking.isPlaying)
                {
                    // The crumbling effect plays only while the ram is on.
                    rockBreaking.Stop();
                }
            }
            yield return null;
        }
        if (rockBreaking.isPlaying)
        {
            rockBreaking.Stop();
        }
        StartCoroutine(BreakRock());
        isCountdownRunning = false;
    }

    private IEnumerator BreakRock()
    {
        rockBreak.Play();
        AudioManager.instance.Play("CrushingRock");
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);        
        rocks.SetActive(true);
        RemoveFromColliderList();
        task.IsComplete = true;
        StopAllCoroutines();
    }

    public void RemoveFromColliderList()
    {
        HoeRamCollider[] hoeRamCollider = FindObjectsOfType<HoeRamCollider>();
        if (hoeRamCollider != null)
        {
            foreach (HoeRamCollider h in hoeRamCollider)
            {
                h.RemoveColliderFromList(GetComponent<Collider>());
            }
        }
    }
}
