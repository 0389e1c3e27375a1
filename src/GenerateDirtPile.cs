/*
 * Fills a box of xCount by yCount by zCount pooled cubes once at Start, spaced one foot apart and
 * extending up and toward positive x and z from start's position. In a back-fill scene the cubes
 * come from OriginalPileObjectPool, which GenerateDirtGrid.DestroyPile counts as original piles;
 * otherwise they come from DirtPileObjectPool. Nothing here records the positions.
 */
using UnityEngine;

public class GenerateDirtPile : MonoBehaviour
{
    private const float oneFeetInMeters = 0.3048f;

    [SerializeField] private bool isBackFillScene;
    [SerializeField] private Transform start;
    [SerializeField] private int xCount;
    [SerializeField] private int yCount;
    [SerializeField] private int zCount;

    private Vector3 startPos;

    private void Start()
    {
        startPos = start.position;
        GeneratePile();
    }

    private void GeneratePile()
    {
        for (int y = 0; y < yCount; y++)
        {
            for (int x = 0; x < xCount; x++)
            {
                for(int z = 0; z < zCount; z++)
                {
                    GameObject cube = DirtPileObjectPool.instance.GetPooledObject();
                    if (isBackFillScene)
                    {
                        cube = OriginalPileObjectPool.instance.GetPooledObject();
                    }
                    // For example, x 2, y 1, z 0 is placed at start + (0.6096, 0.3048, 0).
                    cube.transform.position = new Vector3(startPos.x + x * oneFeetInMeters, startPos.y + y * oneFeetInMeters, startPos.z + z * oneFeetInMeters);
                    cube.SetActive(true);
                }
            }
        }
    }
}
