/*
 * Measures each finished touch from the point where a touch last began, and raises OnSwipe when
 * that distance reaches minDistanceForSwipe; the direction comes from whichever axis moved more.
 */
using System;
using UnityEngine;

/// <summary>
/// Follows a touch from Began to Ended and raises OnSwipe when it moved at least
/// minDistanceForSwipe; the larger axis decides the direction.
/// </summary>
public class SwipeDetector : MonoBehaviour
{
    [SerializeField] private float minDistanceForSwipe = 20f;

    private Vector2 fingerDownPosition;

    public static event Action<SwipeData> OnSwipe;

    private void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                fingerDownPosition = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                DetectSwipe(touch.position);
            }
        }
    }

    private void DetectSwipe(Vector2 fingerUpPosition)
    {
        Vector2 delta = fingerUpPosition - fingerDownPosition;
        // Example: a touch down at (100, 100) and up at (110, 112) has a length of about 15.6,
        // under the default of 20, so nothing is raised.
        if (delta.magnitude < minDistanceForSwipe)
        {
            return;
        }

        SwipeDirection direction;
        // Equal axes fall to the vertical branch: a delta of (30, -30) counts as Down.
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            direction = delta.x < 0 ? SwipeDirection.Left : SwipeDirection.Right;
        }
        else
        {
            direction = delta.y < 0 ? SwipeDirection.Down : SwipeDirection.Up;
        }

        if (OnSwipe != null)
        {
            OnSwipe(new SwipeData { StartPosition = fingerDownPosition, EndPosition = fingerUpPosition, Direction = direction });
        }
    }
}
