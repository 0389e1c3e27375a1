/*
 * Makes a worker play its "Clap" animation each time RocksController reports a destroyed rock,
 * unsubscribing when disabled.
 */
using UnityEngine;

public class RoccerWorkerAnimatorController : MonoBehaviour
{
    Animator anim;
    RocksController rocksController;

    void Awake()
    {
        anim = GetComponent<Animator>();
        rocksController = FindObjectOfType<RocksController>();
    }

    void Start()
    {
        // Subscribes in Start rather than Awake so the controller found in Awake is certain to be
        // set.
        rocksController.OnRockDestroyed += PlayClapAnimation;
    }

    void PlayClapAnimation()
    {
        anim.SetTrigger("Clap");
    }

    void OnDisable()
    {
        rocksController.OnRockDestroyed -= PlayClapAnimation;
    }
}
