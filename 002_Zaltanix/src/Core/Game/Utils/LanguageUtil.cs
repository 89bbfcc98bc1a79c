using UnityEngine;

namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// The device's language and the sheet language that stands for it; English when the game has
    /// no sheet in that language.
    /// </summary>
    public static class LanguageUtil
    {
        public static SystemLanguage GetDeviceLanguage()
        {
            return Application.systemLanguage;
        }

        public static LanguageCode GetLanguageCode(SystemLanguage language)
        {
            switch (language)
            {
                case SystemLanguage.Spanish: return LanguageCode.ES;
                case SystemLanguage.German: return LanguageCode.DE;
                case SystemLanguage.Portuguese: return LanguageCode.PT;
                case SystemLanguage.Russian: return LanguageCode.RU;
                case SystemLanguage.Italian: return LanguageCode.IT;
                case SystemLanguage.French: return LanguageCode.FR;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified: return LanguageCode.ZH;
                case SystemLanguage.ChineseTraditional: return LanguageCode.ZH_TW;
                default: return LanguageCode.EN;
            }
        }
    }
}
