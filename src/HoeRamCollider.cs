/*
 * Passes trigger enters and exits on to BoundsCollider, except for colliders tagged Tree or
 * RockGrab, which are skipped on both enter and exit so the two stay paired.
 */
using UnityEngine;

public class HoeRamCollider : BoundsCollider
{
    public override void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Tree") && !other.CompareTag("RockGrab"))
        {
            base.OnTriggerEnter(other);
        }
    }

    public override void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Tree") && !other.CompareTag("RockGrab"))
        {
            base.OnTriggerExit(other);
        }
    }
}
