using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses inactive instances of one prefab; at most MAX_SIZE instances are made.
/// </summary>
public class Pool
{
    private const int MAX_SIZE = 100;

    private GameObject prefab;
    private List<GameObject> instances = new List<GameObject>();

    public static Pool GetObjectPool(GameObject prefab)
    {
        Pool pool = new Pool();
        pool.prefab = prefab;
        return pool;
    }

    public GameObject GetInstance()
    {
        // Destroyed instances drop out of the pool.
        instances.RemoveAll(obj => obj == null);
        foreach (GameObject obj in instances)
        {
            if (!obj.activeSelf)
            {
                obj.SetActive(true);
                return obj;
            }
        }
        if (instances.Count >= MAX_SIZE)
        {
            return null;
        }
        GameObject instance = Object.Instantiate(prefab);
        instances.Add(instance);
        return instance;
    }
}
