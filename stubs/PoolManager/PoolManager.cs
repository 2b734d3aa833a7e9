// Stand-in for PoolManager (PathologicalGames): named spawn pools that reuse despawned instances of their prefabs and send
// the instances OnSpawned(SpawnPool) / OnDespawned(SpawnPool).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager() { EnginePlayer.OnReset += Pools.Clear; }
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(key, out pool)) throw new KeyNotFoundException("A SpawnPool with the name '" + key + "' not found.");
                return pool;
            }
        }

        internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool registered;
            if (pools.TryGetValue(pool.poolName, out registered) && registered == (object)pool) pools.Remove(pool.poolName);
        }

        internal void Clear() { pools.Clear(); }
    }

    // One prefab's instances. Views list a pool's prefabs as {"prefab": {"asset": "..."}, "preloadAmount": n}.
    [Serializable]
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        /// <summary>
        /// cullDespawned is copied into each registered pool but never acted on here, so despawned
        /// instances are kept indefinitely; in PoolManager it lets a pool destroy surplus despawned
        /// instances over time.
        /// </summary>
        public bool cullDespawned;

        [NonSerialized] internal readonly List<Transform> spawned = new List<Transform>();
        [NonSerialized] internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool() { }

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        // The name the pool is registered under; left empty, its GameObject's name without "Pool".
        public string poolName = "";
        // The prefabs set in the view, registered in Awake.
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

        Dictionary<string, PrefabPool> pools;

        public Dictionary<string, PrefabPool> prefabPools { get { return pools; } }

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name.Replace("Pool", "");
            pools = new Dictionary<string, PrefabPool>();
            foreach (var p in _perPrefabPoolOptions)
                if (p.prefab != null) CreatePrefabPool(new PrefabPool(p.prefab) { preloadAmount = p.preloadAmount, cullDespawned = p.cullDespawned });
            PoolManager.Pools.Add(this);
        }

        void OnDestroy() { PoolManager.Pools.Remove(this); }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            pools[prefabPool.prefab.name] = prefabPool;
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                var inst = NewInstance(prefabPool);
                inst.gameObject.SetActive(false);
                prefabPool.despawned.Add(inst);
            }
        }

        public Transform Spawn(Transform prefab)
        {
            PrefabPool prefabPool;
            if (!pools.TryGetValue(prefab.name, out prefabPool))
            {
                prefabPool = new PrefabPool(prefab) { preloadAmount = 0 };
                CreatePrefabPool(prefabPool);
            }
            return Spawn(prefabPool);
        }

        public Transform Spawn(string prefabName)
        {
            PrefabPool prefabPool;
            if (!pools.TryGetValue(prefabName, out prefabPool))
            {
                Debug.LogError("SpawnPool " + poolName + ": Prefab '" + prefabName + "' not found in the pool.");
                return null;
            }
            return Spawn(prefabPool);
        }

        Transform Spawn(PrefabPool prefabPool)
        {
            prefabPool.despawned.RemoveAll(t => t == null);
            Transform inst = prefabPool.despawned.FirstOrDefault();
            if (inst != null) prefabPool.despawned.Remove(inst);
            else inst = NewInstance(prefabPool);
            prefabPool.spawned.Add(inst);
            inst.SetParent(transform, true);
            inst.position = Vector3.zero;
            inst.rotation = Quaternion.identity;
            inst.gameObject.SetActive(true);
            inst.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        Transform NewInstance(PrefabPool prefabPool)
        {
            var inst = Instantiate(prefabPool.prefab, transform);
            inst.name += (prefabPool.spawned.Count + prefabPool.despawned.Count + 1).ToString("000");
            return inst;
        }

        public void Despawn(Transform instance)
        {
            var prefabPool = pools.Values.FirstOrDefault(p => p.spawned.Contains(instance));
            if (prefabPool == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " wasn't spawned from this pool.");
                return;
            }
            prefabPool.spawned.Remove(instance);
            prefabPool.despawned.Add(instance);
            instance.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
        }

        public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnAfter(instance, seconds)); }

        IEnumerator DespawnAfter(Transform instance, float seconds)
        {
            var go = instance.gameObject;
            while (seconds > 0f)
            {
                yield return null;
                // Given up once the instance goes inactive, e.g. despawned meanwhile.
                if (go == null || !go.activeInHierarchy) yield break;
                seconds -= Time.deltaTime;
            }
            Despawn(instance);
        }

        public bool IsSpawned(Transform instance) { return pools.Values.Any(p => p.spawned.Contains(instance)); }
    }
}
