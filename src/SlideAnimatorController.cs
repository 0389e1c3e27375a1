/*
 * Steps the player through three slide triggers in order. Only the first is active at start, and
 * leaving one switches on the next, until leaving the third switches it off with none after it.
 * Hitting a slide fires that slide's animator trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SlideAnimatorController : MonoBehaviour
{
    private Animator animator;

    [SerializeField]
    private SlideHitController slide1;

    [SerializeField]
    private SlideHitController slide2;

    [SerializeField]
    private SlideHitController slide3;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        slide1.gameObject.SetActive(true);
        slide2.gameObject.SetActive(false);
        slide3.gameObject.SetActive(false);
    }

    internal void Hit(SlideCollider currentSlide)
    {
        // Any value other than Slide1 or Slide2 is treated as the third slide.
        if (currentSlide == SlideCollider.Slide1)
            animator.SetTrigger("Hit1");
        else if (currentSlide == SlideCollider.Slide2)
            animator.SetTrigger("Hit2");
        else
            animator.SetTrigger("Hit3");
    }

    internal void Exit(SlideCollider currentSlide)
    {
        // Exiting a slide hides it and reveals the next, so slides 2 and 3 can only be reached in
        // order.
        if (currentSlide == SlideCollider.Slide1)
        {
            slide1.gameObject.SetActive(false);
            slide2.gameObject.SetActive(true);
        }
        else if (currentSlide == SlideCollider.Slide2)
        {
            slide2.gameObject.SetActive(false);
            slide3.gameObject.SetActive(true);
        }
        else
        {
            slide3.gameObject.SetActive(false);
        }
    }


    private void Update()
    {
    }
}
