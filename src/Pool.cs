/*
 * Keeps reusable copies of one prefab under a generated parent object. Get scans in a circle from
 * the last pointer for an inactive copy and grows the pool when a full lap finds none. The
 * returned copy is still inactive, and a copy counts as free again once it is deactivated. FreeAll
 * deactivates every copy, while Dispose destroys them and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool
{
    GameObject m_Original;
    private Transform _parent;
    private int _pointer;
    private int _pointerIncrement;
    private List<GameObject> _pool = new List<GameObject>();
    public Pool(GameObject original, int initialSize)
    {
        m_Original = original;
        _parent = new GameObject("Pool_" + original.name + "_" + Random.Range(0, 10000)).transform;
        for (int i = 0; i < initialSize; i++)
        {
            InstantiateNewObject();
        }
    }

    GameObject InstantiateNewObject()
    {
        GameObject go = GameObject.Instantiate(this.m_Original, _parent);
        // New copies sit at -10000 on each axis and inactive until a caller takes them.
        go.transform.position = Vector3.one * -10000;
        go.name = m_Original.name;
        go.SetActive(false);
        _pool.Add(go);
        // The pointer moves to the newest copy, which is inactive, so the scan in Get stops on it.
        _pointer = _pool.Count - 1;
        return go;
    }

    public T Get<T>()
    {
        return Get().GetComponent<T>();
    }

    public GameObject Get()
    {
        _pointerIncrement = 0;
        if (_pool.Count == 0)
        {
            InstantiateNewObject();
        }

        // Example: with 3 copies all active, the pointer wraps through them until the counter
        // reaches 3. A fourth copy is then made and the pointer lands on it, ending the loop.
        while (_pool[_pointer].activeInHierarchy)
        {
            _pointer++;
            if (_pointer >= _pool.Count)
            {
                _pointer = 0;
            }
            _pointerIncrement++;
            if (_pointerIncrement >= _pool.Count)
            {
                InstantiateNewObject();
            }
        }
        return _pool[_pointer];
    }

    public void FreeAll()
    {
        for (int i = 0; i < this._pool.Count; i++)
        {
            this._pool[i].gameObject.SetActive(false);
        }
    }

    public void Dispose()
    {
        for (int i = 0; i < this._pool.Count; i++)
        {
            GameObject.Destroy(this._pool[i]);
        }
        this._pool.Clear();
        _pointer = 0;
    }
}
