/*
 * Keeps a singleton pool of inactive copies of one prefab, built in Awake. Callers get the first
 * inactive copy and must activate it themselves. A copy is given back by deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class OriginalPileObjectPool : MonoBehaviour
{
    public static OriginalPileObjectPool instance;

    public GameObject pooledObject;

    private List<GameObject> pooledObjects;

    public int pooledAmount = 200;

    public bool willGrow = true;

    void Awake()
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
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        //If there are no objects left, create a new one and return that
        if (willGrow)
        {
            // The copy is added inactive, so if the caller never activates it, later calls hand it
            // out again.
            GameObject obj = Instantiate(pooledObject);
            obj.SetActive(false);
            pooledObjects.Add(obj);
            return obj;
        }

        // With willGrow off and every copy in use, callers get null.
        return null;
    }
}
