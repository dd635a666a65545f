/*
 * Pools GameObjects per prefab behind the Spawn and Recycle extension methods. CreatePoolsAsync
 * fills the pools listed in PoolInfo over several frames and reports progress. Spawn reuses or
 * grows a pool only for prefabs that have one, and instantiates any other prefab directly. Recycle
 * parks pooled instances, inactive, under a root that survives scene loads and destroys the rest.
 * instancePools maps each handed-out instance back to its pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public static class ObjectManager
{
    /// <summary>
    /// Pool creation yields one frame after every ten instances.
    /// </summary>
    private const int INSTANCES_PER_FRAME = 10;

    private class Pool
    {
        /// <summary>
        /// active holds the instances handed out, which lets Recycle and RecycleAll act only on
        /// instances that are out.
        /// </summary>
        public readonly Stack<GameObject> inactive = new Stack<GameObject>();
        public readonly HashSet<GameObject> active = new HashSet<GameObject>();
    }

    private static readonly Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>();
    private static readonly Dictionary<GameObject, Pool> instancePools = new Dictionary<GameObject, Pool>();
    private static GameObject root;

    // The pool list; the loading scene's host sets it before CreatePoolsAsync runs.
    public static PoolInfoScriptableObject PoolInfo { get; set; }

    // Pooled instances wait inactive under this root, which survives scene loads.
    private static Transform Root
    {
        get
        {
            // A missing or destroyed root is rebuilt and every pool is forgotten, since the
            // instances lived under the old root.
            if (!root)
            {
                root = new GameObject("ObjectPool");
                UnityEngine.Object.DontDestroyOnLoad(root);
                pools.Clear();
                instancePools.Clear();
            }
            return root.transform;
        }
    }

    public static void CreatePoolsAsync(Action<float> progress, Action completed)
    {
        Observable.FromCoroutine(() => CreatePoolsCoroutine(progress, completed)).Subscribe();
    }

    private static IEnumerator CreatePoolsCoroutine(Action<float> progress, Action completed)
    {
        Transform poolRoot = Root;
        // A missing PoolInfo means no pools, so the coroutine reports 1 and completes at once.
        var poolInfos = PoolInfo != null ? PoolInfo.PoolInfos : new List<PoolInfo>();
        int total = 0, created = 0;
        // Total is counted first for the progress fraction. Sizes 15 and 10 give 25, so progress
        // reports 0.4, then 0.8, then 1.
        foreach (PoolInfo poolInfo in poolInfos) total += Size(poolInfo);

        foreach (PoolInfo poolInfo in poolInfos)
        {
            Pool pool;
            // Listing the same prefab twice adds both sizes to one pool.
            if (!pools.TryGetValue(poolInfo.prefab, out pool))
            {
                pools[poolInfo.prefab] = pool = new Pool();
            }

            for (int i = Size(poolInfo); i > 0; i--)
            {
                pool.inactive.Push(Create(poolInfo.prefab, poolRoot));
                if (++created % INSTANCES_PER_FRAME == 0)
                {
                    if (progress != null) progress((float)created / total);
                    yield return null;
                }
            }
        }

        if (progress != null) progress(1f);
        if (completed != null) completed();
    }

    private static int Size(PoolInfo poolInfo)
    {
        // A positive size in the list wins; otherwise the prefab's PoolableObjectInfo size
        // applies, or 0 without one.
        if (poolInfo.size > 0) return poolInfo.size;
        var info = poolInfo.prefab.GetComponent<PoolableObjectInfo>();
        return info ? info.size : 0;
    }

    // The clone is made inactive, so it wakes only once it has been placed by Spawn.
    private static GameObject Create(GameObject prefab, Transform parent)
    {
        bool wasActive = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject clone = parent ? UnityEngine.Object.Instantiate(prefab, parent) : UnityEngine.Object.Instantiate(prefab);
        // Restoring the prefab's own active state leaves the prefab as it was.
        prefab.SetActive(wasActive);
        return clone;
    }

    public static GameObject Spawn(this GameObject prefab)
    {
        // With no parent, the prefab's local position ends up as a world position.
        return Spawn(prefab, null, prefab.transform.localPosition);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, null, position);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, prefab.transform.localPosition);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        GameObject clone = null;
        Pool pool;
        // This tests root, not Root, so nothing is created here. Without a live root the pool
        // entries are stale or absent, and the prefab is instantiated directly.
        if (root && pools.TryGetValue(prefab, out pool))
        {
            // Pooled instances destroyed elsewhere compare as null and are skipped.
            while (!clone && pool.inactive.Count > 0)
            {
                clone = pool.inactive.Pop();
            }
            if (!clone)
            {
                // An empty pool grows by one instead of failing.
                clone = Create(prefab, Root);
            }
            pool.active.Add(clone);
            instancePools[clone] = pool;
        }
        else
        {
            clone = Create(prefab, parent);
        }

        Transform cloneTransform = clone.transform;
        // Passing false keeps the local values, which the next lines overwrite with the given
        // position and the prefab's rotation and scale.
        cloneTransform.SetParent(parent, false);
        cloneTransform.localPosition = position;
        cloneTransform.localRotation = prefab.transform.localRotation;
        cloneTransform.localScale = prefab.transform.localScale;
        // Activating last means OnEnable runs with the transform already placed.
        clone.SetActive(true);
        return clone;
    }

    public static void Recycle(GameObject instance)
    {
        Pool pool;
        if (instancePools.TryGetValue(instance, out pool))
        {
            // An instance that is not out does nothing here, so it is never pushed twice.
            if (pool.active.Remove(instance))
            {
                instance.SetActive(false);
                instance.transform.SetParent(Root, false);
                pool.inactive.Push(instance);
            }
        }
        else
        {
            // Instances that did not come from a pool are destroyed instead.
            UnityEngine.Object.Destroy(instance);
        }
    }

    public static void RecycleAll(this GameObject prefab)
    {
        Pool pool;
        if (pools.TryGetValue(prefab, out pool))
        {
            RecycleAll(pool);
        }
    }

    public static void RecycleAllInstances()
    {
        foreach (var pool in pools.Values)
        {
            RecycleAll(pool);
        }
    }

    private static void RecycleAll(Pool pool)
    {
        // Destroyed instances are dropped first. ToList copies the set because Recycle removes
        // from it during the loop.
        pool.active.RemoveWhere(x => !x);
        foreach (var instance in pool.active.ToList())
        {
            Recycle(instance);
        }
    }
}
