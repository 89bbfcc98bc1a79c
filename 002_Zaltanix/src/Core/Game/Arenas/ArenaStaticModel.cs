namespace Zaltanix.Core.Game.Arenas
{
    /// <summary>
    /// An arena template of the catalog.
    /// </summary>
    public class ArenaStaticModel
    {
        public string id;
        public int min_elo;
        public int max_elo;
    }
}
