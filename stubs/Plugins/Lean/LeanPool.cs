// Stand-in of the LeanPool library: a pool of reusable clones per prefab. Spawn takes a despawned
// clone of the prefab (or instantiates a new one), places it, activates it and sends it "OnSpawn";
// Despawn sends "OnDespawn", deactivates the clone and keeps it under the pool's holder object for
// the next Spawn. Delayed despawns run from the engine's frame loop (LeanPoolDespawner).
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public static class LeanPool
    {
        /// <summary>The clones of one prefab: those despawned wait under the holder object.</summary>
        sealed class Pool
        {
            public GameObject prefab;
            public GameObject holder;
            public readonly List<GameObject> despawned = new List<GameObject>();
            public int spawnedCount;

            public bool Alive
            {
                get { return prefab != null && holder != null; }
            }
        }

        static readonly List<Pool> s_pools = new List<Pool>();
        static readonly Dictionary<GameObject, Pool> s_spawned = new Dictionary<GameObject, Pool>();

        /// <summary>Forgets pools whose prefab or holder object is gone (e.g. with their scene).</summary>
        static void ForgetDeadPools()
        {
            if (s_pools.RemoveAll(p => !p.Alive) == 0)
            {
                return;
            }
            List<GameObject> orphans = new List<GameObject>();
            foreach (KeyValuePair<GameObject, Pool> pair in s_spawned)
            {
                if (!pair.Value.Alive)
                {
                    orphans.Add(pair.Key);
                }
            }
            foreach (GameObject clone in orphans)
            {
                s_spawned.Remove(clone);
            }
        }

        static Pool FindPool(GameObject prefab)
        {
            ForgetDeadPools();
            foreach (Pool pool in s_pools)
            {
                if (pool.prefab == prefab)
                {
                    return pool;
                }
            }
            return null;
        }

        static Pool GetOrCreatePool(GameObject prefab)
        {
            Pool pool = FindPool(prefab);
            if (pool == null)
            {
                pool = new Pool();
                pool.prefab = prefab;
                pool.holder = new GameObject(prefab.name + " Pool");
                s_pools.Add(pool);
            }
            return pool;
        }

        /// <summary>Makes sure the prefab's pool holds at least count clones (spawned or waiting).</summary>
        public static void Preload(GameObject prefab, int count = 1)
        {
            if (prefab == null)
            {
                return;
            }
            Pool pool = GetOrCreatePool(prefab);
            pool.despawned.RemoveAll(c => c == null);
            while (pool.despawned.Count + pool.spawnedCount < count)
            {
                GameObject clone = Object.Instantiate(prefab);
                clone.SetActive(false);
                clone.transform.SetParent(pool.holder.transform, false);
                pool.despawned.Add(clone);
            }
        }

        public static void Preload<T>(T prefab, int count = 1) where T : Component
        {
            if (prefab != null)
            {
                Preload(prefab.gameObject, count);
            }
        }

        public static bool IsPrefabPreloaded(GameObject prefab)
        {
            return prefab != null && FindPool(prefab) != null;
        }

        /// <summary>The pooled prefab of that name, or null.</summary>
        public static GameObject FindPrefab(string prefabName)
        {
            ForgetDeadPools();
            foreach (Pool pool in s_pools)
            {
                if (pool.prefab.name == prefabName)
                {
                    return pool.prefab;
                }
            }
            return null;
        }

        public static GameObject Spawn(GameObject prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity);
        }

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (prefab == null)
            {
                return null;
            }
            Pool pool = GetOrCreatePool(prefab);
            GameObject clone = null;
            while (clone == null && pool.despawned.Count > 0)
            {
                int last = pool.despawned.Count - 1;
                clone = pool.despawned[last];
                pool.despawned.RemoveAt(last);
            }
            if (clone == null)
            {
                clone = Object.Instantiate(prefab, position, rotation);
            }
            else
            {
                clone.transform.SetParent(null, false);
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            s_spawned[clone] = pool;
            pool.spawnedCount++;
            clone.SetActive(true);
            clone.SendMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);
            return clone;
        }

        public static T Spawn<T>(T prefab) where T : Component
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity);
        }

        public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
        {
            if (prefab == null)
            {
                return null;
            }
            GameObject clone = Spawn(prefab.gameObject, position, rotation);
            return clone != null ? clone.GetComponent<T>() : null;
        }

        /// <summary>
        /// Gives the clone back to its pool, after delay seconds of game time if delay is above 0. A
        /// clone already waiting in its pool is left as it is; a clone that no pool spawned is
        /// destroyed, or only deactivated when destroyUnpooled is false.
        /// </summary>
        public static void Despawn(GameObject clone, float delay = 0f, bool destroyUnpooled = true)
        {
            if (clone == null)
            {
                return;
            }
            if (delay > 0f)
            {
                LeanPoolDespawner.Schedule(clone, delay, destroyUnpooled);
                return;
            }
            LeanPoolDespawner.Cancel(clone);

            foreach (Pool waiting in s_pools)
            {
                if (waiting.despawned.Contains(clone))
                {
                    return;
                }
            }

            Pool pool;
            if (s_spawned.TryGetValue(clone, out pool))
            {
                s_spawned.Remove(clone);
                pool.spawnedCount--;
                clone.SendMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
                if (pool.Alive)
                {
                    clone.SetActive(false);
                    clone.transform.SetParent(pool.holder.transform, false);
                    pool.despawned.Add(clone);
                }
                else
                {
                    Object.Destroy(clone);
                }
            }
            else if (destroyUnpooled)
            {
                Object.Destroy(clone);
            }
            else
            {
                clone.SetActive(false);
            }
        }

        public static void Despawn(Component clone, float delay = 0f)
        {
            if (clone != null)
            {
                Despawn(clone.gameObject, delay);
            }
        }

        /// <summary>
        /// Destroys every pool with its waiting clones and forgets all pools; clones still spawned are
        /// left alone (a later Despawn of one destroys it).
        /// </summary>
        public static void CleanUp()
        {
            foreach (Pool pool in s_pools)
            {
                foreach (GameObject clone in pool.despawned)
                {
                    if (clone != null)
                    {
                        Object.Destroy(clone);
                    }
                }
                if (pool.holder != null)
                {
                    Object.Destroy(pool.holder);
                }
            }
            s_pools.Clear();
            s_spawned.Clear();
            LeanPoolDespawner.CancelAll();
        }
    }
}
