/*
 * Maps each prefab to its own Pool in a static dictionary. The first Get or poolOf for a prefab
 * creates a pool of one, so prefabs need no registration. Add ignores a prefab that already has a
 * pool and keeps its first size. The generic Gets fetch a pooled object and return its component
 * T.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    static Dictionary<GameObject, Pool> _pools = new Dictionary<GameObject, Pool>();

    public static void Add(GameObject obj, int size = 1)
    {
        if (_pools.ContainsKey(obj))
        {
            return;
        }
        Pool pool = new Pool(obj, size);
        _pools.Add(obj, pool);
    }

    public static GameObject Get(GameObject obj)
    {
        if (!_pools.ContainsKey(obj))
        {
            Add(obj, 1);
        }
        return _pools[obj].Get();
    }
    public static T Get<T>(T obj) where T : MonoBehaviour
    {
        return Get(obj.gameObject).GetComponent<T>();
    }

    public static T Get<T>(GameObject obj) where T : MonoBehaviour
    {
        return Get(obj.gameObject).GetComponent<T>();
    }

    public static void FreeAll(GameObject obj)
    {
        if (_pools.ContainsKey(obj))
        {
            _pools[obj].FreeAll();
        }
    }

    public static void FreeAll()
    {
        foreach (GameObject key in _pools.Keys)
        {
            _pools[key].FreeAll();
        }
    }

    public static void Dispose(GameObject obj)
    {
        if (_pools.ContainsKey(obj))
        {
            // The dictionary entry stays, so a later Get refills this same Pool, starting from an
            // empty list.
            _pools[obj].Dispose();
        }
    }
    public static void DisposeAll()
    {
        foreach (Pool pool in _pools.Values)
        {
            pool.Dispose();
        }
        // After clearing, every prefab gets a fresh pool on its next Get.
        _pools.Clear();
    }

    public static Pool poolOf(GameObject obj)
    {
        if (!_pools.ContainsKey(obj))
        {
            Add(obj, 1);
        }
        return _pools[obj];
    }
}
