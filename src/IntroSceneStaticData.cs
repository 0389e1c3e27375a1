/*
 * An asset holding the intro text, which may contain NEWLINE markers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Intro Static Data", menuName = "Intro Data")]
public class IntroSceneStaticData : ScriptableObject
{
    public string introString;
}
