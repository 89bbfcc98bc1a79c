using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.Utils.Pools;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A controller whose views of one type come from an ObjectPool on the same GameObject.
    /// </summary>
    [RequireComponent(typeof(ObjectPool))]
    public class PooledController<T, R> : Controller<T, R> where T : class, IModel where R : View<T>
    {
        #region properties

        public ObjectPool pool;

        #endregion


        #region methods

        public override void Initialize()
        {
            // Falls back to the component on this GameObject when no pool is set in the inspector.
            if (pool == null)
            {
                pool = gameObject.GetComponent<ObjectPool>();
            }
            pool.Initialize();
        }

        public override void Finish()
        {
            FreeAll();
        }

        protected override R ProvideView()
        {
            return pool.Provide().GetComponent<R>();
        }

        /// <summary>
        /// Only views in use are searched, and the first match in pool order is returned.
        /// </summary>
        public override R Find(Func<T, bool> criteria)
        {
            foreach (R view in UsedViews())
            {
                if (view.Model != null && criteria(view.Model))
                {
                    return view;
                }
            }
            return null;
        }

        public override bool FreeView(IUpdatableView view)
        {
            if (view == null)
            {
                return true;
            }

            // Cleaned before it goes back to the pool, so the next Show starts from an empty view.
            view.Clean();
            return pool.Free(view.GameObject);
        }

        public override bool FreeView(IModel model)
        {
            if (model == null)
            {
                // A null model counts as freed.
                return true;
            }

            foreach (R view in UsedViews())
            {
                if (view.Model == model)
                {
                    return FreeView(view);
                }
            }
            return false;
        }

        public void FreeAll()
        {
            foreach (R view in UsedViews())
            {
                FreeView(view);
            }
        }

        /// <summary>
        /// A copy, so freeing while walking it is safe.
        /// </summary>
        private List<R> UsedViews()
        {
            var views = new List<R>();
            for (int i = 0; i < pool.pooledElements.Count; i++)
            {
                if (pool.pooledElements[i].isUsed)
                {
                    var view = pool.pooledElements[i].sceneObject.GetComponent<R>();
                    if (view != null)
                    {
                        views.Add(view);
                    }
                }
            }
            return views;
        }

        #endregion
    }
}
