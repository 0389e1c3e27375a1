/*
 * Keeps one shared tally of rock moves for the level and marks the level's Task complete once the
 * moved count reaches the total. RockController instances update these counts.
 */
using UnityEngine;

public class RockStatusChecker : MonoBehaviour
{
    Task task;

    public static RockStatusChecker instance;

    public int totalNumberOfRocks;
    int rocksMovedFromOriginalLocation;
    public int rocksInRockTruck;
    public int rocksInDirtTruck;

    public int RocksMovedFromOriginalLocation
    {
        get
        {
            return rocksMovedFromOriginalLocation;
        }
        set
        {
            rocksMovedFromOriginalLocation = value;
            // Runs on every assignment, so each further increment at or above the total sets
            // IsComplete again.
            if (rocksMovedFromOriginalLocation >= totalNumberOfRocks)
            {
                task.IsComplete = true;
                Debug.Log("Rocks Complete");
            }
        }
    }

    void Awake()
    {
        // The first instance is kept and gets the Task from its own object; any later one destroys
        // its whole GameObject.
        if (instance == null)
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
