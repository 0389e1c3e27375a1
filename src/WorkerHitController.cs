/*
 * Reacts when an object tagged Player enters the worker's trigger. It shows the exclamation unless
 * running, counts damage, plays the hit animation and sound, then disables the BoxCollider, so
 * each worker counts once.
 */
using UnityEngine;

public class WorkerHitController : MonoBehaviour
{
    [SerializeField]
    private Animator anim;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            KendraButtonController kendraButtonController =
                FindObjectOfType<KendraButtonController>();

            if (!kendraButtonController.isRunning)
                kendraButtonController.ShowExclamation();

            if(ScoreManager.instance != null)
                ScoreManager.instance.damagePoints++;

            anim.SetTrigger("Hit");
            AudioManager.instance.Play("WorkerHit");
            GetComponent<BoxCollider>().enabled = false;
        }
    }

}
