using System;
using UnityEngine;

/// <summary>
/// A struct, so callers must pass it by ref to change NormalizedTime.
/// </summary>
[Serializable]
public struct AnimationValues
{
    public string clipName;
    public int layer;
    public float maxSpeed;
    [Range(0, 1)] public float startTime;

    //values between 0 - 1 that represent the current duration(time) of the animation
    public float NormalizedTime { get; set; }
}
