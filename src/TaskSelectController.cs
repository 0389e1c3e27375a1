using UnityEngine;

/// <summary>
/// Shows the "get paid" object and its background only when DataController says so, and forwards
/// scene loads to SceneChanger.
/// </summary>
public class TaskSelectController : MonoBehaviour
{
    [SerializeField]
    private GameObject getPaid;

    [SerializeField]
    private GameObject getPaidBackground;

    private void Awake()
    {
        // Both start hidden in Awake, and Start then sets them from ShouldShowGetPaid, which is
        // asked once for each object.
        getPaid.SetActive(false);
        getPaidBackground.SetActive(false);
    }

    private void Start()
    {
        getPaid.SetActive(DataController.instance.ShouldShowGetPaid());
        getPaidBackground.SetActive(DataController.instance.ShouldShowGetPaid());
    }

    public void GoToScene(string sceneName)
    {
        SceneChanger.instance.LoadScene(sceneName);
    }
}
