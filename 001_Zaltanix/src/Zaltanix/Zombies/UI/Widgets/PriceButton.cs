using TMPro;
using UnityEngine;

namespace Zaltanix.Zombies.UI.Widgets
{
    /// <summary>
    /// A button that shows the price of what it buys.
    /// </summary>
    public class PriceButton : MonoBehaviour
    {
        public TextMeshProUGUI priceLabel;
    }
}
