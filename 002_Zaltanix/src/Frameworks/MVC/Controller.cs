/*
 * Base for MVC controllers that pair a model type with a view type. Show gets a view from the
 * subclass's ProvideView, fills it from the model, and can place it under a parent. RegisterView
 * hooks OnViewDestroyed to a view's OnDestroy event, so a destroyed view unregisters itself.
 */
using System;
using UnityEngine;
using Zaltanix.Core.Game.Utils.Pools;

namespace Zaltanix.Frameworks.MVC
{
    public abstract class Controller<T, R> : MonoBehaviour, IController where T : class, IModel where R : View<T>
    {
        #region methods

        public abstract void Initialize();

        public abstract void Finish();

        public virtual R Show(T model)
        {
            R view = ProvideView();
            view.UpdateView(model);

            return view;
        }

        /// <summary>
        /// Non-generic entry point for IController; a model that is not a T reaches the typed Show
        /// as null.
        /// </summary>
        public IUpdatableView Show(IModel model)
        {
            return Show(model as T);
        }

        /// <summary>
        /// Resets local position and scale and sets the world rotation to identity, so the view
        /// sits at the parent's origin unrotated.
        /// </summary>
        public R Show(T model, Transform parent)
        {
            R view = Show(model);
            view.transform.SetParent(parent);
            view.transform.localPosition = Vector3.zero;
            view.transform.rotation = Quaternion.identity;
            view.transform.localScale = Vector3.one;
            return view;
        }

        protected abstract R ProvideView();

        public abstract R Find(Func<T, bool> criteria);

        public abstract bool FreeView(IUpdatableView view);

        public abstract bool FreeView(IModel model);
        
        /// <summary>
        /// A view that is not an R becomes null through the as cast before it is unregistered.
        /// </summary>
        protected virtual void OnViewDestroyed(View<T> view)
        {
            R myView = view as R;
            UnregisterView(myView);
        }

        protected virtual void RegisterView(R view)
        {
            view.OnDestroy += OnViewDestroyed;
        }

        protected virtual void UnregisterView(R view)
        {
            view.OnDestroy -= OnViewDestroyed;
        }
        
        #endregion
    }
}
