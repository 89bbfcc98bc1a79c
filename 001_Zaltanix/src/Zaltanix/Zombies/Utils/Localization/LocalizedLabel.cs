using TMPro;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Localization
{
    /// <summary>
    /// A label that shows the text of its key, and reads it again when the language changes.
    /// </summary>
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class LocalizedLabel : MonoBehaviour
    {
        public string key;
        public LocalizationSystem.ECategory category = LocalizationSystem.ECategory.UI;

        protected string LocalizedText
        {
            get { return LocalizationSystem.Localize(key, category); }
        }

        protected TextMeshProUGUI Label
        {
            get { return GetComponent<TextMeshProUGUI>(); }
        }

        public void Localize()
        {
            Label.text = LocalizedText;
        }

        protected virtual void SwitchLanguage(LanguageCode code)
        {
            Localize();
        }
    }
}
