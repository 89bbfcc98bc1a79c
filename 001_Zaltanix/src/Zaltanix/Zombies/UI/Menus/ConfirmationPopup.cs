using Zaltanix.Zombies.UI.Widgets;
using TMPro;
using UnityEngine;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// Popup that asks to confirm an action, showing its description and the resource it costs.
    /// The callbacks and texts are set before each Show; a null callback just closes the popup.
    /// </summary>
    public class ConfirmationPopup : Menu
    {
        public delegate void OnClicked();

        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI acceptLabel;
        public TextMeshProUGUI cancelLabel;
        public ResourceRelatedLabel resourceLabel;
        public GameObject cancelButton;

        private OnClicked _onAccept;
        private OnClicked _onCancel;

        public void SetAcceptCallback(OnClicked onAccept)
        {
            _onAccept = onAccept;
        }

        public void SetCancelCallback(OnClicked onCancel)
        {
            _onCancel = onCancel;
        }

        public void SetResourcesData(string resourceId, int amount)
        {
            resourceLabel.ResourceId = resourceId;
            resourceLabel.Amount = amount;
        }

        public void SetDescription(string text)
        {
            descriptionLabel.text = text;
        }

        public void SetAcceptText(string text)
        {
            acceptLabel.text = text;
        }

        public void SetCancelText(string text)
        {
            cancelLabel.text = text;
        }

        public void EnableCancelButton()
        {
            cancelButton.SetActive(true);
        }

        public void DisableCancelButton()
        {
            cancelButton.SetActive(false);
        }

        /// <summary>
        /// The popup hides before the callback runs, so the callback may show another menu.
        /// </summary>
        public void OnAcceptButtonClicked()
        {
            var onAccept = _onAccept;
            Hide(false);
            if (onAccept != null)
            {
                onAccept();
            }
        }

        public void OnCancelButtonClicked()
        {
            var onCancel = _onCancel;
            Hide(false);
            if (onCancel != null)
            {
                onCancel();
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
            _onAccept = null;
            _onCancel = null;
        }
    }
}
