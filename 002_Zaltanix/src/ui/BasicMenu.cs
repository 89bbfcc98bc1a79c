using DoozyUI;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    /// <summary>
    /// A menu shown and hidden through the DoozyUI element on its GameObject, animated or at once.
    /// </summary>
    [RequireComponent(typeof(UIElement))]
    public class BasicMenu : MonoBehaviour
    {
        public Canvas canvas;

        [Inject] protected MenuController _menuController;

        private UIElement _element;

        protected UIElement element
        {
            get
            {
                if (_element == null)
                {
                    _element = GetComponent<UIElement>();
                }
                return _element;
            }
        }

        public bool IsVisible
        {
            get { return element.isVisible; }
        }

        public void Show()
        {
            Show(false);
        }

        public void ShowNow()
        {
            Show(true);
        }

        public void Hide()
        {
            Hide(false);
        }

        public void HideNow()
        {
            Hide(true);
        }

        public virtual void Show(bool instantAction)
        {
            element.Show(instantAction);
        }

        public virtual void Hide(bool instantAction)
        {
            element.Hide(instantAction);
        }

        /// <summary>
        /// Called by MenuController when the device's back button is pressed and this menu is
        /// on top. A plain menu ignores it.
        /// </summary>
        public virtual void OnNativeBackButtonClick()
        {
        }
    }
}
