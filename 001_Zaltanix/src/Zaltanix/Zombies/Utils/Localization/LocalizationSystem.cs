namespace Zaltanix.Zombies.Utils.Localization
{
    /// <summary>
    /// The game's texts: each category is a sheet of the localization; an unknown key gives the
    /// key itself.
    /// </summary>
    public static class LocalizationSystem
    {
        public enum ECategory
        {
            UI,
            Rooms,
            Characters,
            GachaSpins,
            Skills
        }

        public static string Localize(string key, ECategory category)
        {
            return Language.Get(key, category.ToString());
        }
    }
}
