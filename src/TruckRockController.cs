using UnityEngine;

/// <summary>
/// Handles a rock landing in the truck. It fires the parent animator's "Rock" trigger, plays a
/// random boo, and, when RocksController has no rocks left, asks it to check the score. Then it
/// destroys the rock's parent object.
/// </summary>
public class TruckRockController : MonoBehaviour
{
    private Animator animator;

    private void Start()
    {
        animator = GetComponentInParent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Rock"))
        {
            animator.SetTrigger("Rock");
            PlayRockMissSound();

            RocksController rocksController = FindObjectOfType<RocksController>();
            // RocksLeft is read before the rock is destroyed on the next line.
            if (rocksController.RocksLeft == 0) rocksController.CheckScore();

            // The parent object is destroyed, so the tagged collider must sit on a child of the
            // rock.
            Destroy(other.transform.parent.gameObject);
        }
    }

    private void PlayRockMissSound()
    {
        string[] missNames = {
            "Boo1",
            "Boo2",
            "Boo3"
        };
        AudioManager.instance.PlayRandomAudio(missNames);
    }
}
