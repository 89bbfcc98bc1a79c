using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.ui
{
    /// <summary>
    /// Keeps the main menu and the stack of open popups, and sends the device's back button to
    /// the top popup, or to the main menu when no popup is open.
    /// </summary>
    public class MenuController : MonoBehaviour
    {
        private List<PopupMenu> _popups = new List<PopupMenu>();
        private LastMainMenuModel _mainMenu = new LastMainMenuModel();

        /// <summary>
        /// Null when no popup is open. Popups destroyed with their scene are dropped first.
        /// </summary>
        public PopupMenu PeekTopPopup()
        {
            _popups.RemoveAll(popup => popup == null);
            return _popups.Count > 0 ? _popups[_popups.Count - 1] : null;
        }

        /// <summary>
        /// A popup shown again moves to the top.
        /// </summary>
        public void AddPopup(PopupMenu popup)
        {
            _popups.Remove(popup);
            _popups.Add(popup);
        }

        public void RemovePopup(PopupMenu popup)
        {
            _popups.Remove(popup);
        }

        public void ShowMainMenu(BasicMenu menu, bool hidePrevious)
        {
            SetMainMenu(menu, hidePrevious, false);
        }

        public void ShowMainMenuNow(BasicMenu menu, bool hidePrevious)
        {
            SetMainMenu(menu, hidePrevious, true);
        }

        /// <summary>
        /// With hidePrevious, the main menu shown before is hidden, unless it is this one.
        /// </summary>
        private void SetMainMenu(BasicMenu menu, bool hidePrevious, bool instantAction)
        {
            BasicMenu previous = _mainMenu.menu;
            if (hidePrevious && previous != null && previous != menu)
            {
                previous.Hide(instantAction);
            }
            _mainMenu.menu = menu;
            menu.Show(instantAction);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BasicMenu target = PeekTopPopup();
                if (target == null)
                {
                    target = _mainMenu.menu;
                }
                if (target != null)
                {
                    target.OnNativeBackButtonClick();
                }
            }
        }
    }
}
