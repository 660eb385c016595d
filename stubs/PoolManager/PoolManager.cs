// Replacement for the PoolManager plug-in (PathologicalGames): named pools that reuse inactive instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "pool";
        public List<Transform> prefabs = new List<Transform>();

        private readonly Dictionary<string, List<Transform>> _instances = new Dictionary<string, List<Transform>>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(string prefabName)
        {
            Transform prefab = null;
            foreach (Transform p in prefabs)
            {
                if (p != null && p.name == prefabName)
                {
                    prefab = p;
                    break;
                }
            }
            if (prefab == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
                return null;
            }

            List<Transform> list;
            if (!_instances.TryGetValue(prefabName, out list))
            {
                list = new List<Transform>();
                _instances[prefabName] = list;
            }
            list.RemoveAll(t => t == null);
            foreach (Transform free in list)
            {
                // Any inactive instance counts as free here. The PoolManager plug-in instead
                // tracks instances handed back through Despawn and sends them OnSpawned, which
                // this stub never sends.
                if (!free.gameObject.activeSelf)
                {
                    free.gameObject.SetActive(true);
                    return free;
                }
            }

            Transform inst = Instantiate(prefab);
            inst.name = prefabName;
            inst.SetParent(transform);
            list.Add(inst);
            return inst;
        }
    }
}
