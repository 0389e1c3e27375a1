/*
 * Builds a two-layer grid of block prefabs at start, then spawns one more block on top of whatever
 * the bucket's hit points at, after a dirt-particle burst. The burst is started by Drop or by the
 * Space key, and the spawn happens only while IsDrop is true. The resolution value scales both the
 * grid's block count and the block spacing and size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleVoxelFarm : MonoBehaviour
{
    public GameObject currentBlockType;

    public GameObject level1Prefab;
    public GameObject level2Prefab;

    /// <summary>
    /// Divides block spacing and scale. The loop bounds use it cast to int, so a fractional value
    /// is truncated there but not in the positions.
    /// </summary>
    public float resolution;
    private bool isDrop;

    public bool IsDrop
    {
        get => isDrop;
        set => isDrop = value;
    }

    public BucketCollider bucket;
    public BigExcavator excavator;

    public Transform boneBucket;
    public ParticleSystem dirtParticles;
    private int numberOfCubes;

    private void Start()
    {
        GenerateTerrain();
        IsDrop = true;
    }

    private void GenerateTerrain()
    {
        float offset = -.5f;

        // Each axis runs from -15*r up to, but not including, 15*r, which is 30*r steps. With
        // resolution 1 that is 30 × 30 cells × 2 layers = 1800 blocks.
        for (int x = -15 * (int) resolution; x < 15 * (int) resolution; x++)
        {
            for (int z = -15 * (int) resolution; z < 15 * (int) resolution; z++)
            {
                for (int level = 0; level < 2; ++level)
                {
                    numberOfCubes++;
                    GameObject block;

                    if (level == 0)
                        block = Instantiate(level1Prefab);
                    else
                        block = Instantiate(level2Prefab);

                    // Layer 0 sits at y = -0.5 and layer 1 one block-height (1/resolution) below
                    // it.
                    block.transform.position = new Vector3(
                        x / resolution,
                        offset - level / resolution,
                        z / resolution
                    );

                    // Divides the prefab's own scale so the blocks stay touching at the tighter
                    // spacing.
                    block.transform.localScale = new Vector3(
                        block.transform.localScale.x / resolution,
                        block.transform.localScale.y / resolution,
                        block.transform.localScale.z / resolution
                    );
                }
            }
        }

        Debug.Log("Number of Cubes: " + numberOfCubes);
    }

    private bool dropped;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine(RegenerateBox());
        }
    }

    public void Drop()
    {
        Debug.Log("DROPPING!");
        StartCoroutine(RegenerateBox());
    }

    public IEnumerator RegenerateBox()
    {
        dirtParticles.Play();
        // The block is placed only after the particle system's main duration has passed, so it
        // appears once the dirt effect ends.
        yield return new WaitForSeconds(dirtParticles.main.duration);

        if (bucket.hit.collider != null && isDrop)
        {
            float x = bucket.hit.transform.position.x;
            float y = bucket.hit.transform.position.y;
            float z = bucket.hit.transform.position.z;
            Debug.Log(bucket.hit.transform.name);
            // The block's name decides the stacking. A name containing "1" gives currentBlockType
            // raised by 0.5. A name containing "3" (and no "1") gives currentBlockType raised by
            // 0.166. Any other name gives level1Prefab raised by 1. The "1" test is checked first.
            GameObject block = bucket.hit.transform.name.Contains("1") ||
                               bucket.hit.transform.name.Contains("3")
                ? currentBlockType
                : level1Prefab;
            float height = bucket.hit.transform.name.Contains("1")
                ? 0.5f
                : bucket.hit.transform.name.Contains("3")
                    ? 0.166f
                    : 1f;
            GameObject newBlock = Instantiate(block);
            newBlock.transform.position = new Vector3(
                x,
                y + height,
                z
            );
        }
    }
}
