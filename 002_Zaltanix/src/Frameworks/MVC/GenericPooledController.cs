/*
 * Shows views of models using scene objects from the ObjectPool on the same object, which
 * RequireComponent adds. Show takes an object from the pool and pushes the model into its
 * IUpdatableView component. FreeView cleans that component and returns its object to the pool; the
 * object is found either directly or by matching a model against each element's BaseModel. The
 * Find methods search only elements marked in use.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.Pools;

namespace Zaltanix.Frameworks.MVC
{
    [RequireComponent(typeof(ObjectPool))]
    public class GenericPooledController : MonoBehaviour, IController
    {
        #region properties

        public ObjectPool pool;

        #endregion


        #region methods

        /// <summary>
        /// Falls back to the required ObjectPool component when no pool is assigned in the
        /// inspector, then initializes it.
        /// </summary>
        public void Initialize()
        {
            if (pool == null)
            {
                pool = gameObject.GetComponent<ObjectPool>();
            }
            pool.Initialize();
        }

        /// <summary>
        /// The provided object must carry an IUpdatableView component; it is updated with the model
        /// before being returned.
        /// </summary>
        public IUpdatableView Show(IModel model)
        {
            var go = pool.Provide();
            var updatableView = go.GetComponent<IUpdatableView>();
            updatableView.UpdateView(model);
            return updatableView;
        }

        /// <summary>
        /// A null model counts as freed and returns true. Otherwise the first element, used or
        /// free, whose view holds this exact model reference is freed; the result is false when
        /// none matches.
        /// </summary>
        public bool FreeView(IModel model)
        {
            if(model == null)
            {
                return true;
            }

            for (int i = 0; i < pool.pooledElements.Count; i++)
            {
                IUpdatableView myView = pool.pooledElements[i].sceneObject.GetComponent<IUpdatableView>();
                if(myView == null)
                {
                    continue;
                }

                if(myView.BaseModel == model)
                {
                    return FreeView(myView);
                }
            }
            return false;
        }

        /// <summary>
        /// The GameObject is read before Clean runs, and the result is what the pool's Free
        /// returns; a null view returns true.
        /// </summary>
        public bool FreeView(IUpdatableView view)
        {
            if (view == null)
            {
                return true;
            }

            GameObject viewObject = view.GameObject;
            view.Clean();
            return pool.Free(viewObject);
        }

        /// <summary>
        /// Views are gathered in one pass and freed in a second, and only elements marked in use
        /// that have an IUpdatableView are included.
        /// </summary>
        public void FreeAll()
        {
            var views = new List<IUpdatableView>();
            for (int i = 0; i < pool.pooledElements.Count; i++)
            {
                if(!pool.pooledElements[i].isUsed)
                {
                    continue;
                }

                var v = pool.pooledElements[i].sceneObject.GetComponent<IUpdatableView>();
                if(v == null)
                {
                    continue;
                }
                views.Add(v);
            }

            for (int i = 0; i < views.Count; i++)
            {
                FreeView(views[i]);
            }
        }

        /// <summary>
        /// Returns the first in-use object, in pool order, for which function is true, or null when
        /// there is none.
        /// </summary>
        public GameObject Find(Func<GameObject, bool> function)
        {
            for (int i = 0; i < pool.pooledElements.Count; i++)
            {
                if (pool.pooledElements[i].isUsed)
                {
                    GameObject go = pool.pooledElements[i].sceneObject;
                    if (function(go))
                    {
                        return go;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Tests the Model of each in-use element's R component, skipping elements that lack one.
        /// </summary>
        public R Find<T, R>(Func<T, bool> function) where T : class, IModel where R : View<T>
        {
            for (int i = 0; i < pool.pooledElements.Count; i++)
            {
                if (pool.pooledElements[i].isUsed)
                {
                    var comp = pool.pooledElements[i].sceneObject.GetComponent<R>();

                    if (comp != null)
                    {
                        if (function(comp.Model))
                        {
                            return comp;
                        }
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
