/*
 * Plays the golf win sequence: after one second it enables the animator that was kept off since
 * Awake, fires the fireworks and the win sound, and two seconds later reports a passing score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GolfWinController : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private ParticleSystem fireworks;

    private void Awake()
    {
        animator.enabled = false;    
    }

    public void Win()
    {
        StartCoroutine(DoWin());
    }

    private IEnumerator DoWin()
    {
        yield return new WaitForSeconds(1f);
        animator.enabled = true;
        fireworks.Play();
        AudioManager.instance.Play("GolfWin");
        yield return new WaitForSeconds(2f);
        ScoreManager.instance.CalculateScore(true);
    }
}
