/*
 * After Delay seconds from Start, loads the scene at build index 1 through Invoke.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DelayLoadScene : MonoBehaviour
{
    [SerializeField]
    private float Delay;
    void Start()
    {
       Invoke("LoadScene",Delay);
    }

    void LoadScene()
    {
        SceneManager.LoadScene(1);
    }
    
}
