/*
 * Poses an excavator by scrubbing four animation states, each on its own layer, to stored
 * normalized times between 0 and 1 instead of letting them play. Each frame, held keys nudge the
 * times by a fixed step and the values are clamped. The public joystick fields, set from outside,
 * then move the times further at a speed scaled by frame time.
 */
using UnityEngine;

public class ExcavatorAnimator : MonoBehaviour
{
    Animator anim;

	public float leftJoystickY;
	public float leftJoystickX;
	public float rightJoystickX;
	public float rightJoystickY;

    [Range(0.0f, 1.0f)]

    float stickNormTime = 0.5f;

    [Range(0.0f, 1.0f)]
    float bucketNormTime = 0.5f;
    [Range(0.0f, 1.0f)]
    float boomNormTime = 0.5f;

    [Range(0.0f, 1.0f)]
    float rotatNormTime = 0.5f;

	public float maxStickSpeed = 1;
	public float maxRotationSpeed = 1;
	public float maxBucketSpeed = 1;
	public float maxBoomSpeed = 1;

	void Start ()
	{
		anim = GetComponent<Animator>();
	}

	void Update()
    {
        // These calls show the values left by the previous frame; the joystick setters below
        // replay a state after changing it.
        anim.Play("Stick_Range", 0, stickNormTime);
        anim.Play("Bucket_Range", 1, bucketNormTime);
        anim.Play("Boom_Range", 2, boomNormTime);
        anim.Play("Rotate_Range", 3, rotatNormTime);

        if (Input.GetKey(KeyCode.W))
        {
            // The step is per frame, not scaled by time, so at 60 frames per second a held key
            // moves about 0.6 of the range each second.
            stickNormTime += .01f;
        }

        if (Input.GetKey(KeyCode.S))
        {
            stickNormTime -= .01f;
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            bucketNormTime += .01f;

        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            bucketNormTime -= .01f;
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            boomNormTime += .01f;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            boomNormTime -= .01f;
        }

        if (Input.GetKey(KeyCode.A))
        {
            rotatNormTime += .01f;
        }

        if (Input.GetKey(KeyCode.D))
        {
            rotatNormTime -= .01f;
        }

		// Clamping runs before the joystick setters, so their changes are only clamped on the next
		// frame.
		stickNormTime = LimitRange(stickNormTime);
		bucketNormTime = LimitRange(bucketNormTime);
		boomNormTime = LimitRange(boomNormTime);
		rotatNormTime = LimitRange(rotatNormTime);

		SetStickPosition();
		SetRotation();
		SetBucketPosition();
		SetBoomPosition();

	}

	public float LimitRange(float t)
	{
		if(t < 0)
		{
			t = 0;
		}
		else if(t > 1)
		{
			t = 1;
		}
		return t;
	}

	public void SetStickPosition()
	{
		// Inputs within 0.2 of zero are ignored as a dead zone. Example: deltaTime 0.02,
		// maxStickSpeed 1 and leftJoystickY 0.5 add 0.01.
		if(leftJoystickY > .2 || leftJoystickY < -.2)
		{
			stickNormTime += Time.deltaTime * (maxStickSpeed * leftJoystickY);
			anim.Play("Stick_Range", 0, stickNormTime);
		}
	}

	public void SetRotation()
	{
		if(leftJoystickX > .2 || leftJoystickX < -.2)
		{
			// Rotation and bucket subtract the input, so a positive X moves them toward the start
			// of their clips.
			rotatNormTime -= Time.deltaTime * (maxRotationSpeed * leftJoystickX);
			anim.Play("Rotate_Range", 3, rotatNormTime);
		}
	}

	public void SetBucketPosition()
	{
		if(rightJoystickX > .2 || rightJoystickX < -.2)
		{
			bucketNormTime -= Time.deltaTime * (maxBucketSpeed * rightJoystickX);
			anim.Play("Bucket_Range", 1, bucketNormTime);
		}
	}

	public void SetBoomPosition()
	{
		if(rightJoystickY > .2 || rightJoystickY < -.2)
		{
			boomNormTime += Time.deltaTime * (maxBoomSpeed * rightJoystickY);
			anim.Play("Boom_Range", 2, boomNormTime);
		}
	}

}
