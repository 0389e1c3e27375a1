/*
 * Drives the hoe ram excavator's stick, bucket and boom from two joysticks: left Y for the stick,
 * alone and with the bucket; right X for the bucket; right Y for the boom. Each part passes
 * left.CanMove && right.CanMove as its movement condition, and only stick-and-bucket uses the Min
 * constraint.
 */
using UnityEngine;

public class HoeRamExcavatorAnimatorController : ExcavatorAnimatorController
{
    public override void SetStickAndBucket()
    {               
        PlayAnimation(leftJoyStickController.Y, ref stickAndBucket, left.CanMove && right.CanMove, ConstraintType.Min);
    }
    public override void SetStick()
    {
        PlayAnimation(leftJoyStickController.Y, ref stick, left.CanMove && right.CanMove, ConstraintType.Max);
    }

    public override void SetBucket()
    {
        PlayAnimation(rightJoyStickController.X, ref bucket, left.CanMove && right.CanMove, ConstraintType.Max);
    }

    public override void SetBoom()
    {
        PlayAnimation(rightJoyStickController.Y, ref boom, left.CanMove && right.CanMove, ConstraintType.Max);
    }
}
