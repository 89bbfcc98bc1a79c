using TMPro;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Localization
{
    /// <summary>
    /// A label whose text is its key's localised format filled with the values given to Localize
    /// ("{0}" takes the first).
    /// </summary>
    public class FormattedLocalizedLabel : MonoBehaviour
    {
        public string key;
        public LocalizationSystem.ECategory category;

        public void Localize(params object[] values)
        {
            GetComponent<TextMeshProUGUI>().text = string.Format(LocalizationSystem.Localize(key, category), values);
        }
    }
}
