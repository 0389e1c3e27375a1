/*
 * Drives random child cars on a self-rescheduling timer: each SendCar call gives one idle car a
 * random material, starts its drive, and schedules the next call, until StopAllCars cancels the
 * loop and freezes every car.
 */
using UnityEngine;

public class CarsController : MonoBehaviour
{
    [SerializeField]
    private Car[] cars;

    [SerializeField]
    private Material[] materials;

    [SerializeField]
    private int minimumInterval;

    [SerializeField]
    private int maximumInterval;

    private void Awake()
    {
        // Replaces any Inspector-assigned array with the Car components found under this object.
        cars = GetComponentsInChildren<Car>();
    }

    internal void StopAllCars()
    {
        CancelInvoke("SendCar");
        foreach(Car car in cars)
        {
            car.PauseAnimator();
        }
    }

    private void Start()
    {
        Invoke("SendCar", 0.5f);
    }

    private Car GetRandomCar()
    {
        int randomIndex = Random.Range(0, cars.Length);
        return cars[randomIndex];
    }

    private Material GetRandomCarMaterial()
    {
        int randomIndex = Random.Range(0, materials.Length);
        return materials[randomIndex];
    }

    private void SendCar()
    {
        Car currentCar = GetRandomCar();

        // If the chosen car is busy, this tick does nothing, but the timer below still
        // reschedules.
        if(currentCar.IsCarReadyToDrive)
        {
            currentCar.SetCarMaterial(GetRandomCarMaterial());
            currentCar.PlayDriveAnimation();
        }

        // The integer Range excludes its maximum, so a minimum of 2 and a maximum of 5 give a
        // delay of 2, 3 or 4 seconds.
        Invoke("SendCar", Random.Range(minimumInterval, maximumInterval));
    }
}
