/*
 * Keeps prefab instances for reuse through two shared static maps: pools holds each pooled
 * prefab's idle, inactive instances, and prefabOfInstance ties every instance made here back to
 * its prefab. Every Spawn overload ends in the four-argument Spawn, which pops an idle instance or
 * instantiates a new one. Recycle then uses prefabOfInstance to push an instance back or destroy
 * it, so a prefab needs a pool when its instances are recycled or they are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Spawns prefab instances and takes them back. A prefab with a pool (CreatePool,
    /// PreloadInObjectPool) reuses its recycled instances; any other instance is destroyed when
    /// recycled.
    /// </summary>
    public static class ObjectPool
    {
        /// <summary>
        /// Keyed by the prefab asset itself; a key with an empty stack still counts as pooled, so
        /// recycled instances of it are kept.
        /// </summary>
        private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
        /// <summary>
        /// Filled for every instance this class instantiates, preloaded or spawned, and read by
        /// Recycle to find the pool.
        /// </summary>
        private static readonly Dictionary<GameObject, GameObject> prefabOfInstance = new Dictionary<GameObject, GameObject>();

        public static void CreatePool(this GameObject prefab, int initialPoolSize)
        {
            if (!pools.ContainsKey(prefab))
            {
                pools[prefab] = new Stack<GameObject>();
            }
            // Tops up to the requested size counting only idle instances: 3 idle and a size of 5
            // preload 2; when the stack already holds 5 or more the count is zero or negative and
            // the loop adds none.
            PreloadInObjectPool(prefab, initialPoolSize - pools[prefab].Count);
        }

        public static void PreloadInObjectPool(this GameObject prefab, int count)
        {
            if (!pools.ContainsKey(prefab))
            {
                pools[prefab] = new Stack<GameObject>();
            }
            for (int i = 0; i < count; i++)
            {
                // Preloaded instances have no parent and keep the prefab's own transform values
                // until Spawn places them.
                GameObject instance = Object.Instantiate(prefab);
                prefabOfInstance[instance] = prefab;
                instance.SetActive(false);
                pools[prefab].Push(instance);
            }
        }

        /// <summary>
        /// The position is in the parent's space.
        /// </summary>
        public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
        {
            GameObject instance = null;
            if (pools.TryGetValue(prefab, out Stack<GameObject> pool))
            {
                // Pops past entries that compare equal to null, which is how Unity reports an
                // instance destroyed while it sat in the pool.
                while (instance == null && pool.Count > 0)
                {
                    instance = pool.Pop();
                }
            }
            if (instance == null)
            {
                // No idle instance, or no pool at all: a new one is made and registered, so
                // recycling it later still finds its prefab.
                instance = Object.Instantiate(prefab, parent);
                prefabOfInstance[instance] = prefab;
            }
            else
            {
                // With worldPositionStays false the instance keeps its local values, which the
                // next lines overwrite anyway; a null parent puts it at the scene root.
                instance.transform.SetParent(parent, false);
            }
            // Local values, so with a null parent they act as world values.
            instance.transform.localPosition = position;
            instance.transform.localRotation = rotation;
            instance.SetActive(true);
            return instance;
        }

        public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
        {
            return Spawn(prefab, parent, position, prefab.transform.localRotation);
        }

        public static GameObject Spawn(this GameObject prefab, Transform parent)
        {
            return Spawn(prefab, parent, prefab.transform.localPosition, prefab.transform.localRotation);
        }

        public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
        {
            return Spawn(prefab, null, position, rotation);
        }

        public static GameObject Spawn(this GameObject prefab, Vector3 position)
        {
            return Spawn(prefab, null, position, prefab.transform.localRotation);
        }

        public static GameObject Spawn(this GameObject prefab)
        {
            return Spawn(prefab, null, prefab.transform.localPosition, prefab.transform.localRotation);
        }

        public static T Spawn<T>(this GameObject prefab, Transform parent) where T : Component
        {
            // GetComponent gives null when the instance lacks the component; the spawned object
            // stays active in the scene all the same.
            return Spawn(prefab, parent).GetComponent<T>();
        }

        public static T Spawn<T>(this GameObject prefab, Vector3 position) where T : Component
        {
            return Spawn(prefab, position).GetComponent<T>();
        }

        public static T Spawn<T>(this GameObject prefab) where T : Component
        {
            return Spawn(prefab).GetComponent<T>();
        }

        /// <summary>
        /// A prefab named by one of its components spawns as the GameObject does and gives back
        /// that component of the instance.
        /// </summary>
        public static T Spawn<T>(this T prefab) where T : Component
        {
            return Spawn(prefab.gameObject).GetComponent<T>();
        }

        public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
        {
            return Spawn(prefab.gameObject, position).GetComponent<T>();
        }

        public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
        {
            return Spawn(prefab.gameObject, position, rotation).GetComponent<T>();
        }

        public static T Spawn<T>(this T prefab, Transform parent) where T : Component
        {
            return Spawn(prefab.gameObject, parent).GetComponent<T>();
        }

        public static T Spawn<T>(this T prefab, Transform parent, Vector3 position) where T : Component
        {
            return Spawn(prefab.gameObject, parent, position).GetComponent<T>();
        }

        /// <summary>
        /// Spawns a visual effect where the target is, following it when attached.
        /// </summary>
        public static GameObject SpawnAsVFX(this GameObject prefab, Transform target, bool attachToTarget = false)
        {
            if (attachToTarget)
            {
                // Attached: a child of the target at its local origin, so it follows the target as
                // it moves.
                return Spawn(prefab, target, Vector3.zero);
            }
            return Spawn(prefab, target.position);
        }

        public static GameObject SpawnAsVFX(this GameObject prefab, Vector3 position)
        {
            return Spawn(prefab, position);
        }

        /// <summary>
        /// Back to its prefab's pool, inactive, if the prefab has one; destroyed otherwise.
        /// </summary>
        public static void Recycle(this GameObject instance)
        {
            // The == check is Unity's, so an already destroyed object returns here too.
            if (instance == null)
            {
                return;
            }
            if (prefabOfInstance.TryGetValue(instance, out GameObject prefab) && pools.TryGetValue(prefab, out Stack<GameObject> pool))
            {
                // Guards against recycling the same instance twice, which would put it on the
                // stack twice and hand it to two spawners; Contains walks the whole stack.
                if (!pool.Contains(instance))
                {
                    instance.SetActive(false);
                    // Unparented so that destroying its last parent does not destroy the idle
                    // instance with it.
                    instance.transform.SetParent(null, false);
                    pool.Push(instance);
                }
                return;
            }
            // Not made here, or its prefab has no pool: the mapping is dropped and the object
            // destroyed.
            prefabOfInstance.Remove(instance);
            Object.Destroy(instance);
        }

        public static void Recycle<T>(this T instance) where T : Component
        {
            if (instance != null)
            {
                Recycle(instance.gameObject);
            }
        }

        /// <summary>
        /// Empties every pool: the idle instances are destroyed, and the prefabs stay pooled, so
        /// their instances spawned later are taken back.
        /// </summary>
        public static void ClearPools()
        {
            foreach (Stack<GameObject> pool in pools.Values)
            {
                foreach (GameObject instance in pool)
                {
                    prefabOfInstance.Remove(instance);
                    // Destroy takes effect at the end of the frame; the prefab key stays in pools,
                    // so instances that are out now return to the empty stack on Recycle.
                    Object.Destroy(instance);
                }
                pool.Clear();
            }
        }
    }
}
