using PathologicalGames;
using UnityEngine;

// The game's named pools: spawns and despawns clones of the prefabs that the gameplay scene's SpawnPool holds,
// by prefab name ("EnemyNew", "BullPlayer", "Bonus", "Explosion"...).
public static class PoolUtils
{
    public const string POOL_NAME = "Pool";

    private static SpawnPool Pool
    {
        get
        {
            SpawnPool pool;
            if (!PoolManager.Pools.TryGetValue(POOL_NAME, out pool))
            {
                pool = PoolManager.Pools.Create(POOL_NAME);
            }
            return pool;
        }
    }

    public static Transform Spawn(string prefabName, Vector3 position, Quaternion rotation)
    {
        return Pool.Spawn(prefabName, position, rotation);
    }

    public static T Spawn<T>(string prefabName, Vector3 position, Quaternion rotation) where T : Component
    {
        Transform spawned = Spawn(prefabName, position, rotation);
        return spawned != null ? spawned.GetComponent<T>() : null;
    }

    // Back to the pool; an object the pool did not spawn (one placed in a wave prefab) is only switched off.
    public static void Despawn(Transform instance, bool delegated = false)
    {
        if (instance == null)
        {
            return;
        }
        if (Pool.IsSpawned(instance))
        {
            Pool.Despawn(instance);
        }
        else if (instance.gameObject.activeSelf)
        {
            instance.gameObject.SetActive(false);
        }
    }

    public static void Despawn(Transform instance, float delay)
    {
        if (instance == null)
        {
            return;
        }
        if (Pool.IsSpawned(instance))
        {
            Pool.Despawn(instance, delay);
        }
        else
        {
            instance.gameObject.SetActive(false);
        }
    }

    public static void AddToPool(PrefabPool prefabPool)
    {
        Pool.CreatePrefabPool(prefabPool);
    }
}
