/*
 * Holds the level's dirt counters as a scene singleton and marks the Task on this object complete
 * once enough dirt has moved.
 */
using UnityEngine;

public class DirtStatusChecker : MonoBehaviour
{
    private Task task;
    public static DirtStatusChecker instance;
    public int totalNumberOfDirtCubes;

    private int dirtCubesMovedFromOriginalLocation;

    public int DirtCubesMovedFromOriginalLocation
    {
        get
        {
            return dirtCubesMovedFromOriginalLocation;
        }
        set
        {
            dirtCubesMovedFromOriginalLocation = value;

            // This setter only ever sets IsComplete to true. With totalNumberOfDirtCubes at 0,
            // even resetting the count to 0 completes the task.
            if(dirtCubesMovedFromOriginalLocation >= totalNumberOfDirtCubes)
            {
                task.IsComplete = true;
                Debug.Log("Dirt Complete");
            }
        }
    }

    public int dirtCubesInRockTruck = 0;
    public int dirtCubesInDirtTruck = 0;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            task = GetComponent<Task>();
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
