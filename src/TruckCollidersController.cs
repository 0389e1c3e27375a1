using UnityEngine;

/// <summary>
/// Hides piles that reach the truck by turning off their renderer and collider, whether they arrive
/// as a trigger contact or a physical collision.
/// </summary>
public class TruckCollidersController : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Pile"))
        {
            other.GetComponent<MeshRenderer>().enabled = false;
            // With its collider off, a pile can't cause a second trigger or collision event here.
            other.GetComponent<Collider>().enabled = false;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Pile"))
        {
            collision.transform.GetComponent<MeshRenderer>().enabled = false;
            collision.transform.GetComponent<Collider>().enabled = false;
        }
    }
}
