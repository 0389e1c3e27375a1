/*
 * When the player enters this trigger, plays the crash sound, stops every car and the excavator
 * animation, then runs the fail actions.
 */
using UnityEngine;

public class CarCollider : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            AudioManager.instance.Play("VehicleCrash");

            CarsController carsController = FindObjectOfType<CarsController>();
            carsController.StopAllCars();

            ExcavatorAnimatorController.instance.PauseAnimator();
            FailManager.instance.DoFailActions();
        }
    }
}
