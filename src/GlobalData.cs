/*
 * Declares enums shared across the game for tutorial steps, sides, swipe directions and slide
 * colliders, plus a swipe record, a per-game ad flag and the static results of a finished level.
 */
using UnityEngine;

public enum ConstraintType
{
    Min,
    Max
}

public enum TutorialStep
{
    None,
    Stick,
    Boom,
    Bucket,
    Rotate
}

public enum Side
{
    Left,
    Right
}

public struct SwipeData
{
    public Vector2 StartPosition;
    public Vector2 EndPosition;
    public SwipeDirection Direction;
}

public enum SwipeDirection
{
    Up,
    Down,
    Left,
    Right
}

public enum SlideCollider
{
    Slide1,
    Slide2,
    Slide3
}

public static class GlobalData
{
    public static bool sawAdThisGame = false;
}

/// <summary>
/// These static fields keep whatever was last written to them until set again, including across
/// scene loads.
/// </summary>
public static class LevelDoneData
{
    public static string levelIdentifier;
    public static bool damageStar;
    public static bool timeStar;
    public static bool correctStar;
    public static int minutes;
    public static int seconds;
    public static bool isFail;
    public static bool isWaterFailState;

}
