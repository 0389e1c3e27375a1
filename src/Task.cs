using UnityEngine;

/// <summary>
/// Marks a task done or not. Every change asks TaskCompleteManager to re-check the whole set.
/// </summary>
public class Task : MonoBehaviour
{
    private bool isComplete;

    public bool IsComplete
    {
        get => isComplete;
        set
        {
            // The check runs on every set, including setting false, and needs
            // TaskCompleteManager.instance to exist.
            isComplete = value;
            TaskCompleteManager.instance.CheckTaskCompleteness();
        }
    }
}
