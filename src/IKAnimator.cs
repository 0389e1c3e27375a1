/*
 * Each frame moves handle in its local x-y plane: leftJoystickY times speedX drives x, and
 * leftJoystickX times speedY drives y, both negated.
 */
using UnityEngine;

public class IKAnimator : MonoBehaviour
{
    public float leftJoystickY;
    public float leftJoystickX;
    public float rightJoystickX;
    public float rightJoystickY;
    public float speedX;
    public float speedY;

    public Transform handle;

    
    void Update()
    {
        MoveHandle();
    }

    public void MoveHandle()
    {
        // Scaling by Time.deltaTime makes the speed a rate per second, whatever the frame rate.
        handle.localPosition += new Vector3(-1 * leftJoystickY * Time.deltaTime * speedX, -1 * leftJoystickX * Time.deltaTime * speedY, 0);
    }
}
