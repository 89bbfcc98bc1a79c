/*
 * Shows a missing resource quantity and its premium price, each labelled with its resource id.
 * Both buttons go through Close. It hides the popup first, then runs the callback chosen for that
 * button: buy or cancel. Callbacks are set before showing and cleared by CleanMenu.
 */
using System;
using TMPro;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// Popup offering the missing amount of a resource for its price in premium currency. Buying
    /// or cancelling hides it and calls the matching callback.
    /// </summary>
    public class BuyResourcesPopup : Menu
    {
        public TextMeshProUGUI amountLabel;
        public TextMeshProUGUI priceLabel;

        private Action _buyCallback;
        private Action _cancelCallback;

        public void SetResources(string resourceId, int quantity)
        {
            amountLabel.text = quantity.ToDotSeparated("N0") + " " + resourceId;
        }

        public void SetPrice(string premiumResourceId, int price)
        {
            priceLabel.text = price.ToDotSeparated("N0") + " " + premiumResourceId;
        }

        public void SetBuyCallback(Action buyCallback)
        {
            _buyCallback = buyCallback;
        }

        public void SetCancelCallback(Action cancelCallback)
        {
            _cancelCallback = cancelCallback;
        }

        public void OnBuyButtonClicked()
        {
            // The field's value is passed as an argument, so it is captured before Close hides the
            // popup.
            Close(_buyCallback);
        }

        public void OnCancelButtonClicked()
        {
            Close(_cancelCallback);
        }

        /// <summary>
        /// Hides, then invokes the callback it was handed; a null callback only hides.
        /// </summary>
        private void Close(Action callback)
        {
            Hide(false);
            if (callback != null)
            {
                callback();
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
            _buyCallback = null;
            // Both are reset so the next showing starts with no callbacks until new ones are set.
            _cancelCallback = null;
        }
    }
}
