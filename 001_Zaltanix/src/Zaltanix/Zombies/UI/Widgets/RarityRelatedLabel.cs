/*
 * Displays a resource icon, a formatted amount and a localized rarity name in one widget, driven
 * by write-only properties the caller sets. ResourceId picks the icon sprite through the injected
 * icon manager, and Amount writes the number into the amount label. Rarity sets the rarity text
 * and tints up to three elements with one color looked up by the rarity's name. The setters touch
 * separate properties of the shared elements, so they can be called in any order.
 */
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using IColorLibrary = Zaltanix.Core.Game.Utils.IColorLibrary;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class RarityRelatedLabel : Widget
    {
        [SerializeField]
        private TextMeshProUGUI _rarityLabel;

        [SerializeField]
        private TextMeshProUGUI _amountLabel;

        [SerializeField]
        private Image _resourceIcon;

        [Inject]
        IconManager _iconManager;

        [Inject]
        Core.Game.Utils.IColorLibrary _colorLibrary;

        [Header("Parameters")]
        [SerializeField]
        private string _format = "{0}";
        [SerializeField]
        private bool _colorizeRarity = true;
        [SerializeField]
        private bool _colorizeIcon = true;
        [SerializeField]
        private bool _colorizeAmount = true;

        public string ResourceId
        {
            set
            {
                _resourceIcon.sprite = _iconManager.Get(value);
            }
        }

        public int Amount
        {
            set
            {
                _amountLabel.text = string.Format(_format, value.ToDotSeparated("N0"));
            }
        }

        public Character.ERarity Rarity
        {
            set
            {
                // The key is "CH_RARITY_" followed by the enum member's name, looked up in the
                // Characters category.
                _rarityLabel.text = LocalizationSystem.Localize($"CH_RARITY_{value}", LocalizationSystem.ECategory.Characters);

                // The color is looked up once by the enum name and reused for every element whose
                // flag is on.
                Color color = _colorLibrary.GetAssociatedColor(value.ToString());

                if (_colorizeIcon)
                {
                    _resourceIcon.color = color;
                }
                if (_colorizeAmount)
                {
                    _amountLabel.color = color;
                }
                if (_colorizeRarity)
                {
                    _rarityLabel.color = color;
                }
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
