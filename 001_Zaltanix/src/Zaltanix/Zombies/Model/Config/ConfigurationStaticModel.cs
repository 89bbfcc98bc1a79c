namespace Zaltanix.Zombies.Model.Config
{
    /// <summary>
    /// The game's part of the configuration: whether the arena's enemy search checks every enemy
    /// at once or one after another, and the main building level from which PvP is open.
    /// </summary>
    public class ConfigurationStaticModel : zaltanix.corebase.ConfigurationStaticModel
    {
        public bool enemy_search_parallel;
        public int pvp_min_level;
    }
}
