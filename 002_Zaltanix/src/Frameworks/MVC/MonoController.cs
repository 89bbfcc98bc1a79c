using System;
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A controller with a single view, set in the inspector: every Show reuses it, and freeing
    /// it hides it.
    /// </summary>
    public class MonoController<T, R> : Controller<T, R> where T : class, IModel where R : View<T>
    {
        #region properties

        [SerializeField]
        private R _view;

        public R View
        {
            get { return _view; }
            set { _view = value; }
        }

        #endregion


        #region methods

        public override void Initialize()
        {
        }

        public override void Finish()
        {
            FreeView();
        }

        protected override R ProvideView()
        {
            // A freed view is shown again.
            _view.gameObject.SetActive(true);
            return _view;
        }

        public override R Find(Func<T, bool> criteria)
        {
            if (_view != null && _view.Model != null && criteria(_view.Model))
            {
                return _view;
            }
            return null;
        }

        public bool FreeView()
        {
            return FreeView(_view);
        }

        /// <summary>
        /// Only this controller's view can be freed: it is cleaned and hidden.
        /// </summary>
        public override bool FreeView(IUpdatableView view)
        {
            if (view == null || (object)view != (object)_view)
            {
                return false;
            }

            view.Clean();
            view.GameObject.SetActive(false);
            return true;
        }

        public override bool FreeView(IModel model)
        {
            if (_view != null && model != null && _view.Model == model)
            {
                return FreeView(_view);
            }
            return false;
        }

        #endregion
    }
}
