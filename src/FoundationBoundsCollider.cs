/// <summary>
/// A bounds collider that ignores trigger enters and exits from colliders tagged Stake,
/// DropCollider, Balloon, Slide or Swing and passes every other collider to the BoundsCollider
/// handling, so these tagged objects reach neither base handler.
/// </summary>
public class FoundationBoundsCollider: BoundsCollider
{
    public override void OnTriggerEnter(UnityEngine.Collider other)
    {
        if (!other.CompareTag("Stake") &&
            !other.CompareTag("DropCollider") &&
            !other.CompareTag("Balloon") &&
            !other.CompareTag("Slide") &&
            !other.CompareTag("Swing"))
        {
            base.OnTriggerEnter(other);
        }
    }

    public override void OnTriggerExit(UnityEngine.Collider other)
    {
        if (!other.CompareTag("Stake") &&
            !other.CompareTag("DropCollider") &&
            !other.CompareTag("Balloon") &&
            !other.CompareTag("Slide") &&
            !other.CompareTag("Swing"))
        {
            base.OnTriggerExit(other);
        }
    }
}
