/*
 * Wraps one car's Animator and Renderer so a spawner can check whether the car is idle, recolour
 * it, start its drive animation or freeze it.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    private Animator animator;
    private new Renderer renderer;

    public bool IsCarReadyToDrive
    {
        get
        {
            // The car counts as ready only while animator layer 0 is in the state named "Idle", so
            // a car that is already driving is not restarted.
            return IsAnimatorInIdleState();
        }
    }

    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        renderer = GetComponent<Renderer>();
    }

    public void SetCarMaterial(Material material)
    {
        renderer.material = material;
    }

    public void PlayDriveAnimation()
    {
        animator.SetTrigger("Drive");
    }

    private bool IsAnimatorInIdleState()
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName("Idle");
    }

    public void PauseAnimator()
    {
        animator.enabled = false;
    }
}
