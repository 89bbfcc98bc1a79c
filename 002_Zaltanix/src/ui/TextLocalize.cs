/*
 * Sets the sibling TextMeshProUGUI text to the localized string for key, on Start and whenever
 * SwitchLanguage runs. An empty key yields empty text, and without a sheet the default lookup is
 * used.
 */
using UnityEngine;
using TMPro;
using DoozyUI;

namespace zaltanix.ui
{
    public class TextLocalize : MonoBehaviour
    {
        public string key;
        public string sheet;

        void Start()
        {
            Localize();
        }

        public void SwitchLanguage(LanguageCode code)
        {
            Localize();
        }

        public void Localize()
        {
            TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
            string str = string.IsNullOrEmpty(key) ? string.Empty : (!string.IsNullOrEmpty(sheet) ? Language.Get(key, sheet) : Language.Get(key));

            if (text != null)
            {
                text.text = str;
            }
        }
    }
}
