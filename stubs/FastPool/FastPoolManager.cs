// Replacement for Fast Pool (FastPoolManager, FastPool): pools of prefab clones by id, reused after FastDestroy; cleared when a scene loads.
using System.Collections.Generic;
using UnityEngine;

public static class FastPoolManager
{
    public enum PoolName
    {
        moto = 41,
        Artillery = 46,
        t34 = 1502,
        Mine = 1503
    }

    static readonly Dictionary<int, FastPool> pools = new Dictionary<int, FastPool>();
    internal static readonly Dictionary<GameObject, FastPool> owners = new Dictionary<GameObject, FastPool>(ReferenceEqualityComparer.Instance);

    static FastPoolManager()
    {
        Engine.SceneLoading += () =>
        {
            pools.Clear();
            owners.Clear();
        };
    }

    public static FastPool GetPool(int id)
    {
        FastPool pool;
        return pools.TryGetValue(id, out pool) ? pool : null;
    }

    // The pool the instance came from.
    public static FastPool GetPool(GameObject instance)
    {
        FastPool pool;
        return instance != null && owners.TryGetValue(instance, out pool) ? pool : null;
    }

    public static FastPool GetPool(int id, GameObject prefab, bool createIfNotExists = true)
    {
        FastPool pool = GetPool(id);
        if (pool == null && createIfNotExists) pools[id] = pool = new FastPool(id);
        if (pool != null && pool.prefab == null) pool.prefab = prefab;
        return pool;
    }
}

public class FastPool
{
    public readonly int ID;
    internal GameObject prefab;
    readonly Stack<GameObject> free = new Stack<GameObject>();

    internal FastPool(int id)
    {
        ID = id;
    }

    public GameObject FastInstantiate()
    {
        return FastInstantiate(null);
    }

    // A kept instance if there is one, else a new clone of the prefab; returned active under parent.
    public GameObject FastInstantiate(Transform parent)
    {
        GameObject go = null;
        while (go == null && free.Count > 0) go = free.Pop();
        if (go == null)
        {
            if (prefab == null)
            {
                Debug.LogError("FastPool " + ID + " has no prefab");
                return null;
            }
            go = Object.Instantiate(prefab);
            FastPoolManager.owners[go] = this;
        }
        go.transform.SetParent(parent, false);
        go.SetActive(true);
        return go;
    }

    // Deactivates the instance and keeps it in the pool it came from.
    public void FastDestroy(GameObject go)
    {
        if (go == null) return;
        FastPool owner = FastPoolManager.GetPool(go) ?? this;
        go.SetActive(false);
        go.transform.SetParent(null);
        if (!owner.free.Contains(go)) owner.free.Push(go);
        FastPoolManager.owners[go] = owner;
    }
}
