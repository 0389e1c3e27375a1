/*
 * Drives an excavator Animator by scrubbing clips to stored positions instead of letting them
 * play. Each part keeps a normalized time in an AnimationValues struct, and every frame each clip
 * is posed at that time. Two AlternateJoyStickController axes then advance or rewind the times,
 * scaled by maxSpeed and frame time. BoundsCollider flags limit which way a blocked part may still
 * move. Other code sets the bucket fill through SetBucketFill, and the last object to run Awake
 * becomes the static instance.
 */
using UnityEngine;

public class AlternateExcavatorAnimatorController : MonoBehaviour
{
    public static AlternateExcavatorAnimatorController instance;

    Animator animator;

    [SerializeField] AlternateJoyStickController leftJoyStickController;
    [SerializeField] AlternateJoyStickController rightJoyStickController;

    [SerializeField] AnimationValues stick;
    [SerializeField] AnimationValues bucket;
    [SerializeField] AnimationValues boom;
    [SerializeField] AnimationValues rotate;
    [SerializeField] AnimationValues fill;

    [SerializeField] BoundsCollider left;
    [SerializeField] BoundsCollider right;
    [SerializeField] BoundsCollider back;

    [SerializeField] BucketDigAndDropController dig;

    float prevNormTime;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        animator = GetComponent<Animator>();
        // Rotation starts mid-clip at 0.5 so it can turn either way; the arm parts start at 0.4,
        // and fill keeps its value until SetBucketFill is called.
        rotate.NormalizedTime = .5f;
        stick.NormalizedTime = .4f;
        bucket.NormalizedTime = .4f;
        boom.NormalizedTime = .4f;
    }

    void Update()
    {
        PlayExcavatorAnimations();
    }

    void PlayExcavatorAnimations()
    {
        // The clips are posed at the times from the previous frame, and the Set calls below update
        // them afterwards, so input shows up one frame later.
        animator.Play(stick.clipName, stick.layer, stick.NormalizedTime);
        animator.Play(bucket.clipName, bucket.layer, bucket.NormalizedTime);
        animator.Play(boom.clipName, boom.layer, boom.NormalizedTime);
        animator.Play(rotate.clipName, rotate.layer, rotate.NormalizedTime);
        animator.Play(fill.clipName, fill.layer, fill.NormalizedTime);

        SetBoom();
        SetStick();
        SetBucket();
        SetRotation();
    }

    void SetBucket() => PlayAnimation(rightJoyStickController.X, ref bucket, back);

    void SetBoom() => PlayAnimation(rightJoyStickController.Y, ref boom, back);

    void SetStick() => PlayAnimation(leftJoyStickController.Y, ref stick, back);

    void SetRotation() => PlayAnimation(leftJoyStickController.X, ref rotate, left, right);

    public void SetBucketFill(float normalizedTime) => fill.NormalizedTime = normalizedTime;

    public void Shake() => animator.SetTrigger("Shake");

    /// <summary>
    /// With canMove false, the current time becomes the lower clamp bound, so time can only rise.
    /// For example, at 0.6 with input -1, maxSpeed 0.5 and deltaTime 0.02, the result is 0.59,
    /// which is clamped back to 0.6.
    /// </summary>
    void PlayAnimation(float inputValue, ref AnimationValues current, bool canMove)
    {
        if (canMove)
        {
            current.NormalizedTime += Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0f, 1f);
        }
        else
        {
            var normTime = current.NormalizedTime;

            current.NormalizedTime += Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, normTime, 1f);
        }
    }

    /// <summary>
    /// A blocked collider makes the old time the upper bound, so the part can only move back toward
    /// 0. Boom, stick and bucket all share the back collider, so one contact stops forward motion
    /// for all three.
    /// </summary>
    void PlayAnimation(float inputValue, ref AnimationValues current, BoundsCollider collider)
    {
        if (collider.CanMove)
        {
            current.NormalizedTime += Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0f, 1f);
        }
        else
        {
            var normTime = current.NormalizedTime;

            current.NormalizedTime += Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0f, normTime);
        }
    }

    /// <summary>
    /// Rotation subtracts the input, so a positive X lowers the time. If right is blocked, time may
    /// only rise; if only left is blocked, it may only fall. If both are blocked, the right branch
    /// runs and left is never checked.
    /// </summary>
    void PlayAnimation(float inputValue, ref AnimationValues current, BoundsCollider left, BoundsCollider right)
    {
        if(right.CanMove && left.CanMove)
        {
            current.NormalizedTime -= Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0f, 1f);
        }
        else if(!right.CanMove)
        {
            var normTime = current.NormalizedTime;

            current.NormalizedTime -= Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, normTime, 1f);
        }
        else if (!left.CanMove)
        {
            var normTime = current.NormalizedTime;

            current.NormalizedTime -= Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0f, normTime);
        }
    }
}
