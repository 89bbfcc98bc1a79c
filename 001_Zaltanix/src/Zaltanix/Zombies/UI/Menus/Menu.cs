using zaltanix.ui;
using UnityEngine;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// A game menu. Initialize prepares it, ShowMenu and HideMenu run as it starts to show or
    /// hide, and CleanMenu once its hide animation has finished.
    /// </summary>
    public abstract class Menu : BasicMenu
    {
        protected abstract void InitializeMenu();

        protected abstract void ShowMenu();

        protected abstract void HideMenu();

        protected abstract void CleanMenu();

        private bool _isInitialized;

        public void Initialize()
        {
            _isInitialized = true;
            InitializeMenu();
        }

        public override void Show(bool instantAction)
        {
            // A menu opened by a game event has had no caller to initialise it.
            if (!_isInitialized)
            {
                Initialize();
            }
            ShowMenu();
            base.Show(instantAction);
        }

        public override void Hide(bool instantAction)
        {
            HideMenu();
            // Cleaned only when hidden, so what CleanMenu clears is still there right after Hide.
            element.onOutAnimationsFinish.RemoveListener(OnHideFinished);
            element.onOutAnimationsFinish.AddListener(OnHideFinished);
            base.Hide(instantAction);
        }

        public void SetLocalPosition(Vector3 position)
        {
            transform.localPosition = position;
        }

        private void OnHideFinished()
        {
            element.onOutAnimationsFinish.RemoveListener(OnHideFinished);
            CleanMenu();
        }
    }
}
