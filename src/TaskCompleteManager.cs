using UnityEngine;

/// <summary>
/// Collects every Task in the scene and, once all are complete, asks ScoreManager to score a
/// success.
/// </summary>
public class TaskCompleteManager : MonoBehaviour
{
    public static TaskCompleteManager instance;
    public Task[] tasks;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // The list is filled in Start, so completeness checks made before then find no tasks to
        // read.
        tasks = FindObjectsOfType<Task>();
    }

    public void CheckTaskCompleteness()
    {
        foreach (Task t in tasks)
        {
            // Any unfinished task ends the check early. An empty array passes straight through to
            // scoring.
            if (!t.IsComplete)
            {
                return;
            }
        }

        ScoreManager.instance.CalculateScore(true);
    }
}
