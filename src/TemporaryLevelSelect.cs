using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene straight through SceneManager, either by name or by build index, without
/// SceneChanger or a button sound.
/// </summary>
public class TemporaryLevelSelect : MonoBehaviour
{
    public void GoToScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void GoToScene(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }
}
