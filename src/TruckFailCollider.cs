using UnityEngine;

public class TruckFailCollider : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            CarsController carsController = FindObjectOfType<CarsController>();
            carsController.StopAllCars();
            // Freezes the cars, this animator and the excavator's before the fail actions, so the
            // crash pose stays on screen.
            animator.enabled = false;
            ExcavatorAnimatorController.instance.PauseAnimator();
            AudioManager.instance.Play("VehicleCrash");
            FailManager.instance.DoFailActions();
        }
    }
}
