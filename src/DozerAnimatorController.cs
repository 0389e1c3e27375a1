/*
 * Triggers the dozer's "Push" animation; PushEvent starts a coroutine that waits half a second,
 * then finds the scene's RocksController and rolls a rock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DozerAnimatorController : MonoBehaviour
{
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Push()
    {
        animator.SetTrigger("Push");
    }

    private void PushEvent()
    {
        Debug.Log("Push");
        StartCoroutine(PushCoroutine());
    }

    public IEnumerator PushCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        RocksController rocksController = FindObjectOfType<RocksController>();
        rocksController.RollRock();
    }
}
