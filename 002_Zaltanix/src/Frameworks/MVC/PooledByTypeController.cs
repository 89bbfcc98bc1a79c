using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Keeps one pooled controller per type key (a template id, a projectile type...) and shows
    /// each model with the pool of its key.
    /// </summary>
    public class PooledByTypeController : MonoBehaviour
    {
        #region properties

        public List<PooledByTypeNode> pools = new List<PooledByTypeNode>();

        public IEnumerable<PooledByTypeNode> Pools
        {
            get { return pools; }
        }

        #endregion


        #region methods

        /// <summary>
        /// Nothing else initializes the pools, so they are ready from the first frame.
        /// </summary>
        private void Start()
        {
            for (int i = 0; i < pools.Count; i++)
            {
                pools[i].Pool.Initialize();
            }
        }

        /// <summary>
        /// Null when no pool has this key.
        /// </summary>
        public GenericPooledController FindPool(string type)
        {
            for (int i = 0; i < pools.Count; i++)
            {
                if (pools[i].type == type)
                {
                    return pools[i].Pool;
                }
            }
            return null;
        }

        /// <summary>
        /// Null when no pool has this key.
        /// </summary>
        public IUpdatableView Show(string type, IModel model)
        {
            GenericPooledController pool = FindPool(type);
            if (pool == null)
            {
                return null;
            }
            return pool.Show(model);
        }

        /// <summary>
        /// Frees the view in the pool that handed it out; false when no pool holds it in use.
        /// </summary>
        public bool FreeView(IUpdatableView view)
        {
            if (view == null)
            {
                return true;
            }

            GameObject viewObject = view.GameObject;
            for (int i = 0; i < pools.Count; i++)
            {
                if (pools[i].Pool.Find(go => go == viewObject) != null)
                {
                    return pools[i].Pool.FreeView(view);
                }
            }
            return false;
        }

        public void FreeAll()
        {
            for (int i = 0; i < pools.Count; i++)
            {
                pools[i].Pool.FreeAll();
            }
        }

        #endregion
    }
}
