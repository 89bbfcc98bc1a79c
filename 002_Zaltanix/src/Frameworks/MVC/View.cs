using System;
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Shows one model. UpdateView stores the model and then calls Show, so Show may read Model
    /// as well as its argument.
    /// </summary>
    public abstract class View<T> : ViewBase, IUpdatableView where T : class, IModel
    {
        #region properties

        /// <summary>
        /// Raised when the view's GameObject is destroyed.
        /// </summary>
        public event Action<View<T>> OnDestroy;

        public T Model { get; private set; }

        public IModel BaseModel
        {
            get { return Model; }
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        #endregion


        #region methods

        public void UpdateView(T model)
        {
            Model = model;
            Show(model);
        }

        public void UpdateView(IModel model)
        {
            // A model of another type is passed on as null.
            UpdateView(model as T);
        }

        protected abstract void Show(T model);

        /// <summary>
        /// Forgets the model, so a freed view is not found by it any more.
        /// </summary>
        public virtual void Clean()
        {
            Model = null;
        }

        protected override void OnViewDestroyed()
        {
            if (OnDestroy != null)
            {
                OnDestroy(this);
            }
        }

        #endregion
    }
}
