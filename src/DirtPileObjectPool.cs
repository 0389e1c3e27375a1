/*
 * Keeps one list of inactive dirt pile instances, 800 by default, created in Awake, and returns
 * the first inactive one on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirtPileObjectPool : MonoBehaviour
{
    public static DirtPileObjectPool instance;

    public GameObject pooledObject;
    private List<GameObject> pooledObjects;

    public int pooledAmount = 800;
    public bool willGrow = true;

    private void Awake()
    {
        instance = this;
        CreatePool();
    }

    private void CreatePool()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // Objects are returned inactive, so repeated calls return the same object until the
            // caller activates it.
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        // When every instance is active and willGrow is set, one new inactive instance is added
        // and returned; otherwise the result is null.
        if (willGrow)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.SetActive(false);
            pooledObjects.Add(obj);
            return obj;
        }
        return null;
    }
}
