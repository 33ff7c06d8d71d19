// Stand-in for PoolManager (Path-o-logical Games' object pooling plug-in for Unity): named pools
// made on first use; Spawn reuses a despawned (inactive) instance of the prefab or instantiates a
// new root one; Despawn deactivates. OnSpawned / OnDespawned are broadcast to the instance.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string name]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(name, out pool)) pools[name] = pool = new SpawnPool(name);
                return pool;
            }
        }
    }

    public class SpawnPool
    {
        public readonly string poolName;
        readonly Dictionary<Transform, List<Transform>> instances = new Dictionary<Transform, List<Transform>>();

        public SpawnPool(string name) { poolName = name; }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            List<Transform> list;
            if (!instances.TryGetValue(prefab, out list)) instances[prefab] = list = new List<Transform>();
            list.RemoveAll(t => t == null);   // destroyed ones (a level load) are dropped
            Transform inst = list.Find(t => !t.gameObject.activeSelf);
            if (inst == null)
            {
                inst = (Transform)Object.Instantiate(prefab, pos, rot);
                list.Add(inst);
            }
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        // Any pool may despawn any instance: despawned means inactive.
        public void Despawn(Transform instance)
        {
            if (instance == null || !instance.gameObject.activeSelf) return;
            instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
        }
    }
}
