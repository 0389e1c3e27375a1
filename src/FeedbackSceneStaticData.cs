/*
 * An asset holding the feedback screen's messages: one for each missing star, a positive one, and
 * two failure texts.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Feedback Static Data", menuName = "Feedback Data")]
public class FeedbackSceneStaticData : ScriptableObject
{
    public string negativeDamage;
    public string negativeTime;
    public string negativeCorrect;
    public string positive;
    public string failCar;
    public string failWater;
}
