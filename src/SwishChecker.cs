using UnityEngine;

/// <summary>
/// Calls the Swish delegate each time an object tagged "Basketball" enters this trigger.
/// </summary>
public class SwishChecker : MonoBehaviour
{
    public UnityEngine.Events.UnityAction Swish;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Basketball"))
        {
            // The null check skips the call when nothing has subscribed.
            if (Swish != null)
            {
                Swish();
            }
        }
    }
}
