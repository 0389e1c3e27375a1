/*
 * Builds one pool of inactive instances per dirt prefab up front and hands out an inactive
 * instance of the requested prefab. These pools never grow, so null comes back when the index is
 * out of range or every instance of that prefab is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirtCubesObjectPool : MonoBehaviour
{
    [SerializeField]
    private GameObject[] dirtPrefabs;

    public static DirtCubesObjectPool instance;

    private List<List<GameObject>> cubes = new List<List<GameObject>>();

    public int pooledAmount = 200;
    public bool willGrow = true;

    private void Awake()
    {
        instance = this;
        InitializePools();
    }

    private void InitializePools()
    {
        // With three prefabs and pooledAmount at 200, this creates 600 objects.
        int len = dirtPrefabs.Length;
        for (int i = 0; i < len; i++)
        {
            cubes.Add(new List<GameObject>());
            CreatePool(cubes[i], dirtPrefabs[i]);
        }
    }

    private void CreatePool(List<GameObject> current, GameObject currentPrefab)
    {
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(currentPrefab);
            obj.SetActive(false);
            current.Add(obj);
        }
    }

    public GameObject GetPooledObject(int cubeNumber)
    {
        if (cubeNumber >= 0 && cubeNumber < dirtPrefabs.Length)
        {
            return IterateAndReturnObject(cubes[cubeNumber]);
        }
        return null;
    }

    public GameObject IterateAndReturnObject(List<GameObject> pooledObjects)
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // The object is returned still inactive, so until the caller activates it, the next
            // request returns that same object.
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        return null;
    }
}
