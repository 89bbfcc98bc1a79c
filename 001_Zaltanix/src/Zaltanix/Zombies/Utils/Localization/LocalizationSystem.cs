namespace Zaltanix.Zombies.Utils.Localization
{
    /// <summary>
    /// The game's localised texts by category: each category is a sheet of Language
    /// (Localization/&lt;category&gt;.csv). A missing key gives the key itself.
    /// </summary>
    public static class LocalizationSystem
    {
        public enum ECategory
        {
            UI,
            Rooms,
            Skills,
            Characters,
            GachaSpins
        }

        public static string Localize(string key, ECategory category)
        {
            return Language.Get(key, category.ToString());
        }
    }
}
