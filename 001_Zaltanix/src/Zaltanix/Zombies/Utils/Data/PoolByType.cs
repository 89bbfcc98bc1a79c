using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.Pools;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Data
{
    /// <summary>
    /// Keeps one object pool per type key (a room size, an effect name, a widget name...) and hands
    /// out the scene objects of the pool of that key.
    /// </summary>
    public class PoolByType : MonoBehaviour
    {
        [Serializable]
        public class Node
        {
            public string type;
            public ObjectPool pool;
        }

        public List<Node> pools = new List<Node>();

        /// <summary>
        /// Nothing else initializes the pools, so they are ready from the first frame.
        /// </summary>
        private void Start()
        {
            for (int i = 0; i < pools.Count; i++)
            {
                pools[i].pool.Initialize();
            }
        }

        /// <summary>
        /// Null when no pool has this key.
        /// </summary>
        public ObjectPool FindPool(string type)
        {
            for (int i = 0; i < pools.Count; i++)
            {
                if (pools[i].type == type)
                {
                    return pools[i].pool;
                }
            }
            return null;
        }

        /// <summary>
        /// Null when no pool has this key.
        /// </summary>
        public GameObject Provide(string type)
        {
            ObjectPool pool = FindPool(type);
            return pool != null ? pool.Provide() : null;
        }

        /// <summary>
        /// Gives the object back to whichever pool holds it; false when none does.
        /// </summary>
        public bool Free(GameObject obj)
        {
            for (int i = 0; i < pools.Count; i++)
            {
                if (pools[i].pool.Free(obj))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
