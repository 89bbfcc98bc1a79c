/*
 * Shows the premium amount the player lacks, then either opens the Shop menu or cancels.
 * Cancelling hides the popup and then runs the cancel callback set before it was shown; going to
 * the shop does not run it.
 */
using System;
using TMPro;
using zaltanix.ui;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// Popup telling how much premium currency is missing; it leads to the shop. Cancelling hides
    /// it and calls the cancel callback.
    /// </summary>
    public class BuyPremiumPopup : Menu
    {
        public const string SHOP_MENU = "Shop";

        [Inject] private MenuProvider _menuProvider;

        public TextMeshProUGUI amountLabel;

        private Action _cancelCallback;

        public void SetResources(string premiumResourceId, int quantity)
        {
            amountLabel.text = quantity.ToDotSeparated("N0");
        }

        public void SetCancelCallback(Action cancelCallback)
        {
            _cancelCallback = cancelCallback;
        }

        public void OnShopButtonClicked()
        {
            // Hidden before the shop is requested, so the two menus are never up together.
            Hide(false);
            _menuProvider.GetMenu<BasicMenu>(SHOP_MENU, menu => menu.Show(false));
        }

        public void OnCancelButtonClicked()
        {
            // Read into a local before Hide, so the callback still runs even if hiding clears the
            // field.
            var cancelCallback = _cancelCallback;
            Hide(false);
            if (cancelCallback != null)
            {
                cancelCallback();
            }
        }

        protected override void InitializeMenu()
        {
        }

        protected override void ShowMenu()
        {
        }

        protected override void HideMenu()
        {
        }

        protected override void CleanMenu()
        {
            // Cleared so a later showing cannot run a stale callback.
            _cancelCallback = null;
        }
    }
}
