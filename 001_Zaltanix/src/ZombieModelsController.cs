/*
 * Keeps one object pool per zombie model, filled from the inspector, and hands out instances from
 * a randomly chosen pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.Utils.Pools;

public class ZombieModelsController : MonoBehaviour
{
    [System.Serializable]
    public class ZombieModelsPool
    {
        public string ZombieName;
        public ObjectPool Pool;
    }
    
    public List<ZombieModelsPool> ZombieModelsPoolList;
    
    public void Initialize()
    {
        for (int i = 0; i < ZombieModelsPoolList.Count; i++)
        {
            ZombieModelsPoolList[i].Pool.Initialize();
        }
    }

    public GameObject GetRandomZombieModel(out int poolIndex)
    {
        // The chosen index goes back to the caller, who must pass it to ReleaseZombie so the
        // object returns to the same pool.
        poolIndex = Random.Range(0, ZombieModelsPoolList.Count);
        return ZombieModelsPoolList[poolIndex].Pool.Provide();
    }

    public void ReleaseZombie(GameObject obj, int poolIndex)
    {
        if (poolIndex < 0 || poolIndex >= ZombieModelsPoolList.Count)
        {
            Debug.LogError("Invalid index for ZombieModelsPoolList");
            return;
        }
        
        ZombieModelsPoolList[poolIndex].Pool.Free(obj);
    }
}
