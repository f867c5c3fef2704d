// Stand-in for PoolManager (PathologicalGames): pools that spawn copies of the prefabs the host puts in them.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public sealed class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

        // The pool of that name; a new pool object (named poolName) when there is none yet or the scene destroyed it.
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!_pools.TryGetValue(poolName, out pool) || pool == null)
                {
                    pool = new GameObject(poolName).AddComponent<SpawnPool>();
                    _pools[poolName] = pool;
                }
                return pool;
            }
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        // The host puts the prefabs here by name (keep prefabs under an inactive holder object, see PlayerLoop).
        public readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        // A copy of the prefab of that name (an empty object of that name when there is none), under parent.
        public Transform Spawn(string prefabName, Transform parent)
        {
            GameObject prefab;
            GameObject instance = Prefabs.TryGetValue(prefabName, out prefab) && prefab != null
                ? Object.Instantiate(prefab, parent)
                : new GameObject(prefabName);
            if (!Prefabs.ContainsKey(prefabName) && parent != null)
            {
                instance.transform.SetParent(parent, false);
            }
            instance.SetActive(true);
            return instance.transform;
        }

        // The instance is deactivated, moved under parent and destroyed at the end of the frame.
        public void Despawn(Transform instance, Transform parent)
        {
            if (instance == null)
            {
                return;
            }
            instance.gameObject.SetActive(false);
            instance.SetParent(parent, false);
            Destroy(instance.gameObject);
        }
    }
}
