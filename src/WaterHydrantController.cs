/*
 * Runs a repeating water hazard: the particles and the collider are on for 4 seconds, then off for
 * 4.25 seconds, looping for as long as the object stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterHydrantController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem water;
    [SerializeField]
    private GameObject waterCollider;

    void Awake()
    {
        // The collider starts off so it does not exist before the first spray begins.
        waterCollider.SetActive(false);
    }

    void Start()
    {
        StartCoroutine(PlayWaterObstacle());
    }

    IEnumerator PlayWaterObstacle()
    {
        while (true)
        {
            water.Play();
            waterCollider.SetActive(true);
            yield return new WaitForSeconds(4f);
            water.Stop();
            waterCollider.SetActive(false);
            yield return new WaitForSeconds(4.25f);
        }
    }
}
