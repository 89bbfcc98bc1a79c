/*
 * Displays a resource icon and a formatted amount, using the resource id both to pick the icon
 * sprite and, depending on two flags, to tint the icon and the amount label. ResourceId and Amount
 * are independent setters, so changing the id leaves the amount text as it was.
 */
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using IColorLibrary = Zaltanix.Core.Game.Utils.IColorLibrary;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ResourceRelatedLabel : Widget
    {
        [SerializeField]
        private TextMeshProUGUI _amountLabel;

        [SerializeField]
        private Image _resourceIcon;

        [Inject]
        IconManager _iconManager;

        [Inject]
        IColorLibrary _colorLibrary;

        [Header("Parameters")]
        [SerializeField]
        private string _format = "{0}";

        [SerializeField]
        private bool _colorizeIcon = true;

        [SerializeField]
        private bool _colorizeAmount = true;

        public string ResourceId
        {
            set
            {
                _resourceIcon.sprite = _iconManager.Get(value);

                // The tint is looked up from the same id string used for the sprite.
                if (_colorizeIcon)
                {
                    _resourceIcon.color = _colorLibrary.GetAssociatedColor(value);
                }

                if (_colorizeAmount)
                {
                    // The color is looked up a second time rather than reused from the icon
                    // branch.
                    _amountLabel.color = _colorLibrary.GetAssociatedColor(value);
                }
            }
        }

        public int Amount
        {
            set
            {
                _amountLabel.text = string.Format(_format, value.ToDotSeparated("N0"));
            }
        }

        protected override void InitializeWidget()
        {

        }

        protected override void CleanWidget()
        {

        }
    }
}
