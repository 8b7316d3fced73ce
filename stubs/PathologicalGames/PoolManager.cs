// Stand-in for PathologicalGames PoolManager: named SpawnPools that spawn clones of prefabs with Instantiate,
// despawn them by deactivating them under the pool, and hand the despawned ones out again.
using System.Collections;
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

        // Makes a GameObject named poolName holding a new SpawnPool, which registers itself.
        public SpawnPool Create(string poolName)
        {
            SpawnPool pool = new GameObject(poolName).AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        public SpawnPool this[string poolName] =>
            TryGetValue(poolName, out SpawnPool pool) ? pool : throw new KeyNotFoundException("No SpawnPool named " + poolName);

        public bool TryGetValue(string poolName, out SpawnPool pool)
        {
            if (pools.TryGetValue(poolName, out pool) && pool == null) { pools.Remove(poolName); pool = null; }
            return pool != null;
        }

        public bool ContainsKey(string poolName) => TryGetValue(poolName, out _);

        internal void Add(SpawnPool pool) => pools[pool.poolName] = pool;
        internal void Remove(SpawnPool pool) { if (pools.TryGetValue(pool.poolName, out SpawnPool p) && ReferenceEquals(p, pool)) pools.Remove(pool.poolName); }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        // The prefabs this pool knows, by name.
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        public Transform group => transform;

        void Awake()
        {
            if (poolName == "") poolName = name;
            PoolManager.Pools.Add(this);
        }

        void OnDestroy() => PoolManager.Pools.Remove(this);

        public PrefabPool CreatePrefabPool(PrefabPool prefabPool)
        {
            if (GetPrefabPool(prefabPool.prefab) is PrefabPool known) return known;
            prefabPool.spawnPool = this;
            prefabPools.Add(prefabPool);
            prefabs[prefabPool.prefab.name] = prefabPool.prefab;
            prefabPool.Preload();
            return prefabPool;
        }

        public PrefabPool GetPrefabPool(Transform prefab) => prefabPools.Find(p => ReferenceEquals(p.prefab, prefab));

        public Transform Spawn(Transform prefab) => Spawn(prefab, prefab.position, prefab.rotation, null);
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) => Spawn(prefab, pos, rot, null);
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            PrefabPool pp = GetPrefabPool(prefab) ?? CreatePrefabPool(new PrefabPool(prefab) { preloadAmount = 0 });
            return pp.SpawnInstance(pos, rot, parent ?? group);
        }
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            if (prefabs.TryGetValue(prefabName, out Transform prefab)) return Spawn(prefab, pos, rot, null);
            Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
            return null;
        }

        public bool IsSpawned(Transform instance) => Owner(instance) != null;
        PrefabPool Owner(Transform instance) => prefabPools.Find(p => p.spawned.Exists(t => ReferenceEquals(t, instance)));

        public void Despawn(Transform instance)
        {
            PrefabPool pp = Owner(instance);
            if (pp == null) { Debug.LogWarning("SpawnPool " + poolName + ": " + instance?.name + " was not spawned by this pool"); return; }
            pp.DespawnInstance(instance);
        }

        public void Despawn(Transform instance, float seconds)
        {
            if (seconds <= 0f || !gameObject.activeInHierarchy) { Despawn(instance); return; }
            StartCoroutine(DespawnLater(instance, seconds));
        }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (IsSpawned(instance)) Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (PrefabPool pp in prefabPools)
                foreach (Transform t in pp.spawned.ToArray()) pp.DespawnInstance(t);
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public SpawnPool spawnPool;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool() { }
        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        // For a PrefabPool whose fields the inspector filled: forgets any instances, ready to join a pool.
        public void inspectorInstanceConstructor()
        {
            spawned.Clear();
            despawned.Clear();
        }

        public int totalCount => spawned.Count + despawned.Count;

        internal void Preload()
        {
            while (totalCount < preloadAmount) despawned.Add(Despawned(Make(prefab.position, prefab.rotation)));
        }

        Transform Make(Vector3 pos, Quaternion rot)
        {
            Transform inst = Object.Instantiate(prefab, pos, rot);
            inst.SetParent(spawnPool.group, true);
            return inst;
        }

        Transform Despawned(Transform inst)
        {
            inst.SetParent(spawnPool.group, true);
            inst.gameObject.SetActive(false);
            return inst;
        }

        internal Transform SpawnInstance(Vector3 pos, Quaternion rot, Transform parent)
        {
            despawned.RemoveAll(t => t == null);
            Transform inst;
            if (despawned.Count > 0)
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
                inst.SetParent(parent, true);
                inst.position = pos;
                inst.rotation = rot;
                inst.gameObject.SetActive(true);
            }
            else
            {
                inst = Make(pos, rot);
                if (parent != spawnPool.group) inst.SetParent(parent, true);
            }
            spawned.Add(inst);
            return inst;
        }

        internal void DespawnInstance(Transform inst)
        {
            spawned.RemoveAll(t => ReferenceEquals(t, inst));
            if (inst != null) despawned.Add(Despawned(inst));
        }
    }
}
