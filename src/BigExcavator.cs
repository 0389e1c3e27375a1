/*
 * Drives an Animator by playing four layers at fixed normalized times, so each pose is a scrub
 * position from 0 to 1 rather than a running clip. Each frame, Update replays the stored times and
 * then nudges stick, boom and rotation from the held on-screen buttons (pointerDown flags) and
 * clamps them. After that, the joystick fields move the same values, limited by bottomCollider and
 * the two side colliders. The bucket fill time is taken from bucketCollider at the end of every
 * Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BigExcavator : MonoBehaviour
{
	Animator anim;

	[Range(0f, 1f)]
	private float stickNormTime = 0.8f;

	[Range(0f, 1f)]
	private float boomNormTime = 0.5f;

	[Range(0f, 1f)]
	private float rotatNormTime = 0.5f;

	[Range(0f, 1f)]
	private float fillNormTime;


	/// <summary>
	/// Joystick axes are written from outside; each of the three axes that is read must pass ±0.2
	/// before it moves anything.
	/// </summary>
	public float leftJoystickY;
	public float leftJoystickX;
	public float rightJoystickX;
	public float rightJoystickY;

	/// <summary>
	/// The 0.9 and 0.1 thresholds sit just inside the range, so three FillBucket steps from 0
	/// (0.99) already count as full.
	/// </summary>
	public bool IsFull => fillNormTime > 0.9f;
	public bool IsEmpty => fillNormTime < 0.1f;

	public RightCubeCollider rightCollider;
	public RightCubeCollider leftCollider;
	public BucketBottomCollider bottomCollider;
	public BucketCollider bucketCollider;

	public float maxStickSpeed = 1.0f;
	public float maxRotationSpeed = 1.0f;
	public float maxBoomSpeed = 1.0f;

	public List<AnimationValues> animationValues = new List<AnimationValues>();

	/// <summary>
	/// Indexed by button number; any number outside 0–7 throws IndexOutOfRangeException.
	/// </summary>
	bool[] pointerDown = new bool[8];

	public void PointerDown(int number)
	{
		pointerDown[number] = true;
	}

	public void PointerUp(int number)
	{
		pointerDown[number] = false;
	}

	// Start is called before the first frame update
	void Start()
	{
		anim = gameObject.GetComponent<Animator>();
	}

	/// <summary>
	/// Not clamped here, and the value holds only until the next Update replaces it with
	/// bucketCollider.GetFillLevel().
	/// </summary>
	internal void FillBucket ()
	{
		fillNormTime += .33f;
	}

	internal void EmptyBucket ()
	{
		fillNormTime -= .33f;
	}

	// Update is called once per frame
	void Update()
	{
		// These play the values left from the previous frame; this frame's button changes show on
		// the next frame unless a joystick method replays its layer.
		anim.Play("StickBucket_Range", 0, stickNormTime);
		anim.Play("Bucket_DirtFill", 4, fillNormTime);
		anim.Play("Boom_Range", 2, boomNormTime);
		anim.Play("Rotate_Range", 3, rotatNormTime);

		if (pointerDown[1])
		{
			// Steps are per frame, not per second: at 60 fps with speed 1, crossing 0 to 1 takes
			// about 100 frames, or 1.7 s.
			stickNormTime += 0.01f * maxStickSpeed;
		}

		if (pointerDown[3])
		{
			stickNormTime -= 0.01f * maxStickSpeed;
		}

		if (pointerDown[7])
		{
			boomNormTime += 0.01f * maxBoomSpeed;
		}

		if (pointerDown[5])
		{
			boomNormTime -= 0.01f * maxBoomSpeed;
		}

		if (pointerDown[0])
		{
			rotatNormTime += 0.01f * maxRotationSpeed;
		}
		if (pointerDown[2])
		{
			rotatNormTime -= 0.01f * maxRotationSpeed;
		}

		// Joystick steps come after this clamp, so they are only limited here on the following
		// frame.
		stickNormTime = LimitRange(stickNormTime);
		boomNormTime = LimitRange(boomNormTime);
		rotatNormTime = LimitRange(rotatNormTime);

		SetStickPosition();
		SetRotation();
		SetBoomPosition();
		
		fillNormTime = bucketCollider.GetFillLevel();
	}

	/// <summary>
	/// For example, -0.05 returns 0, 1.2 returns 1 and 0.4 is returned unchanged.
	/// </summary>
	public float LimitRange(float t)
	{
		if (t < 0)
		{
			t = 0;
		}
		else if (t > 1)
		{
			t = 1;
		}
		return t;
	}

	public void SetStickPosition()
	{
		if (leftJoystickY > 0.2f || leftJoystickY < -0.2f)
		{
			if (bottomCollider.CanMove)
			{
				// Frame-rate independent: an axis of 0.5 with speed 1 at 60 fps adds about 0.0083
				// per frame.
				stickNormTime += Time.deltaTime * (maxStickSpeed * leftJoystickY);
			}
			else
			{
				// While the bucket bottom is blocked, the current value becomes the upper bound,
				// so the stick can only decrease: at 0.6, +0.01 stays at 0.6 and -0.01 gives 0.59.
				float restrictTime = stickNormTime;
				stickNormTime += Time.deltaTime * (maxStickSpeed * leftJoystickY);
				stickNormTime = Mathf.Clamp(stickNormTime, 0f, restrictTime);
			}

			anim.Play("StickBucket_Range", 0, stickNormTime);
		}
	}

	public void SetRotation()
	{
		if (leftJoystickX > 0.2f || leftJoystickX < -0.2f)
		{
			if (rightCollider.canMove && leftCollider.canMove)
			{
				// Subtracted, so a positive X axis lowers rotatNormTime.
				rotatNormTime -= Time.deltaTime * (maxRotationSpeed * leftJoystickX);
			}
			else if (!rightCollider.canMove)
			{
				// When the right side is blocked, only increases are kept. This branch also wins
				// when both sides are blocked.
				float restrictTime = rotatNormTime;
				rotatNormTime -= Time.deltaTime * (maxRotationSpeed * leftJoystickX);
				rotatNormTime = Mathf.Clamp(rotatNormTime, restrictTime, 1);
			}
			else if (!leftCollider.canMove)
			{
				// When the left side is blocked, only decreases are kept.
				float restrictTime = rotatNormTime;
				rotatNormTime -= Time.deltaTime * (maxRotationSpeed * leftJoystickX);
				rotatNormTime = Mathf.Clamp(rotatNormTime, 0, restrictTime);
			}

			anim.Play("Rotate_Range", 3, rotatNormTime);
		}
	}

	public void SetBoomPosition()
	{
		if (rightJoystickY > 0.2f || rightJoystickY < -0.2f)
		{
			if (bottomCollider.CanMove)
			{
				boomNormTime += Time.deltaTime * (maxBoomSpeed * rightJoystickY);
			}
			else
			{
				// Same rule as the stick: while blocked, the boom can only lower its time.
				float restrictTime = boomNormTime;
				boomNormTime += Time.deltaTime * (maxBoomSpeed * rightJoystickY);
				boomNormTime = Mathf.Clamp(boomNormTime, 0f, restrictTime);
			}

			anim.Play("Boom_Range", 2, boomNormTime);
		}
	}
}
