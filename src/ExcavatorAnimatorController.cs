/*
 * Drives the excavator's boom, stick, bucket, rotation and bucket-fill poses by playing each
 * animation state at a stored normalized time and advancing those times from two joystick
 * controllers. Start loads one of two animator controllers according to the saved control scheme
 * and resets the poses to their start times. Each Update first plays every state at its current
 * time and then applies joystick input, so a change shows on the following frame. Bounds colliders
 * limit movement: while one reports it cannot move, the affected time may only go one way.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ExcavatorAnimatorController : MonoBehaviour {

    /// <summary>
    /// Each new instance overwrites this in Awake, so it refers to the last one awakened.
    /// </summary>
    public static ExcavatorAnimatorController instance;
    private Animator animator;

    [SerializeField] protected JoyStickController leftJoyStickController;
    [SerializeField] protected JoyStickController rightJoyStickController;

    [SerializeField] protected AnimationValues stickAndBucket;
    [SerializeField] protected AnimationValues stick;
    [SerializeField] protected AnimationValues bucket;
    [SerializeField] protected AnimationValues boom;
    [SerializeField] protected AnimationValues rotate;
    [SerializeField] protected AnimationValues fill;

    [SerializeField] protected BoundsCollider left;
    [SerializeField] protected BoundsCollider right;
    [SerializeField] protected BoundsCollider back;

    private float prevNormTime;
    /// <summary>
    /// Holds the control scheme read in Start; PlayExcavatorAnimations uses it to choose between
    /// the combined clip and the separate stick and bucket clips.
    /// </summary>
    private int controls;

    internal void PauseAnimator()
    {
        animator.enabled = false;
    }

    public virtual void Awake()
    {
        instance = this;
        animator = GetComponent<Animator>();
    }

    public virtual void Start () 
    {
        SetRuntimeAnimatorController();

        // Fill is not reset here, so it keeps its serialized value until SetBucketFill is called.
        rotate.NormalizedTime = rotate.startTime;
        stickAndBucket.NormalizedTime = stickAndBucket.startTime;
        boom.NormalizedTime = boom.startTime;
        stick.NormalizedTime = stick.startTime;
        bucket.NormalizedTime = bucket.startTime;
    }

    private void SetRuntimeAnimatorController()
    {
        // Simple controls pick the controller with one combined stick-and-bucket clip; any other
        // value uses separate stick and bucket clips.
        controls = PlayerPrefs.GetInt("Controls");
        if (controls == (int)Controls.Simple)
        {
            animator.runtimeAnimatorController = Resources.Load("Animation/ExcavatorController") as RuntimeAnimatorController;
        }
        else
        {
            animator.runtimeAnimatorController = Resources.Load("Animation/ExcavatorAlternate") as RuntimeAnimatorController;
        }
    }

    public virtual void Update ()
    {
        PlayExcavatorAnimations();
    }

    public virtual void PlayExcavatorAnimations()
    {
        if (controls == (int)Controls.Simple)
        {
            animator.Play(stickAndBucket.clipName, stickAndBucket.layer, stickAndBucket.NormalizedTime);
        }
        else
        {
            animator.Play(stick.clipName, stick.layer, stick.NormalizedTime);
            animator.Play(bucket.clipName, bucket.layer, bucket.NormalizedTime);
        }
        animator.Play(boom.clipName, boom.layer, boom.NormalizedTime);
        animator.Play(rotate.clipName, rotate.layer, rotate.NormalizedTime);
        animator.Play(fill.clipName, fill.layer, fill.NormalizedTime);

        SetBoom();
        if (controls == (int)Controls.Simple)
        {
            SetStickAndBucket();
        }
        else
        {
            SetStick();
            SetBucket();
        }

        SetRotation();
    }

    public virtual void SetBucket()
    {
        // Every setter except SetRotation is limited by the back collider with the Max constraint,
        // so while that collider is blocked these poses can only move toward 0.
        PlayAnimation(rightJoyStickController.X, ref bucket, back.CanMove, ConstraintType.Max);
    }

    public virtual void SetStick()
    {
        PlayAnimation(leftJoyStickController.Y, ref stick, back.CanMove, ConstraintType.Max);
    }

    public virtual void SetBoom()
    {
        PlayAnimation(rightJoyStickController.Y, ref boom, back.CanMove, ConstraintType.Max);
    }

    public virtual void SetStickAndBucket()
    {
        PlayAnimation(leftJoyStickController.Y, ref stickAndBucket, back.CanMove, ConstraintType.Max);
    }

    public virtual void SetRotation()
    {
        Debug.Log(leftJoyStickController.X);
        // Rotation is limited by the left and right colliders through the two-collider overload.
        PlayAnimation(leftJoyStickController.X, ref rotate, left, right);
    }

    public virtual void SetBucketFill(float normalizedTime)
    {
        // Only stores the value; the next PlayExcavatorAnimations call shows it.
        fill.NormalizedTime = normalizedTime;
    }

    public virtual void Shake()
    {
        animator.SetTrigger("Shake");
    }

    /// <summary>
    /// Adds maxSpeed times input times deltaTime to the normalized time and keeps it within 0 to 1.
    /// When canMove is false, Max clamps the result to at most its previous value so only decreases
    /// pass, and any other constraint clamps it to at least the previous value. Example with Max:
    /// time 0.6, maxSpeed 1, deltaTime 0.02 and input 1 give 0.62, clamped back to 0.6; input -1
    /// gives 0.58, which stays.
    /// </summary>
    protected void PlayAnimation(float inputValue, ref AnimationValues current, bool canMove, ConstraintType constraint)
    {
        if (constraint == ConstraintType.Max)
        {
            if (canMove)
            {
                current.NormalizedTime += Time.deltaTime * (current.maxSpeed * inputValue);
                current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0, 1);
            }
            else
            {
                float value = current.NormalizedTime;
                current.NormalizedTime += Time.deltaTime * (current.maxSpeed * inputValue);
                current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0, value);
            }
        }
        else
        {
            if (canMove)
            {
                current.NormalizedTime += Time.deltaTime * (current.maxSpeed * inputValue);
                current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0, 1);
            }
            else
            {
                float value = current.NormalizedTime;
                current.NormalizedTime += Time.deltaTime * (current.maxSpeed * inputValue);
                current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, value, 1);
            }
        }    
    }

    protected void PlayAnimation(float inputValue, ref AnimationValues current, BoundsCollider collider, bool isFull)
    {
        // The three checks are not exclusive: when the collider is blocked and isFull is true,
        // both the decrease-only step and the full step run in one call.
        if (collider.CanMove && !isFull)
        {
            current.NormalizedTime += Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0, 1);
        }
        if (!collider.CanMove)
        {
            float value = current.NormalizedTime;
            current.NormalizedTime += Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0, value);
        }

        if (isFull)
        {
            float value = current.NormalizedTime;
            // When full, the input is subtracted, reversing direction, and the result may only
            // rise from its previous value.
            current.NormalizedTime -= Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, value, 1);
        }
    }

    protected void PlayAnimation(float inputValue, ref AnimationValues current, BoundsCollider left, BoundsCollider right)
    {

        if (right.CanMove && left.CanMove)
        {
            // Rotation subtracts the input, so a positive X lowers the normalized time.
            current.NormalizedTime -= Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0, 1);
        }
        // A blocked right collider lets the time only rise, and a blocked left one lets it only
        // fall; when both are blocked, both steps run in sequence.
        if(!right.CanMove)
        {
            float value = current.NormalizedTime;
            current.NormalizedTime -= Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, value, 1);
        }
        if (!left.CanMove)
        {
            float val = current.NormalizedTime;
            current.NormalizedTime -= Time.deltaTime * (current.maxSpeed * inputValue);
            current.NormalizedTime = Mathf.Clamp(current.NormalizedTime, 0, val);
        }

    }
}
