/*
 * Writes the platform's persistent data folder path into the Text on the same object once, at
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersistentDataPath : MonoBehaviour
{
    Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }
    void Start()
    {
        text.text = Application.persistentDataPath;
    }

}
