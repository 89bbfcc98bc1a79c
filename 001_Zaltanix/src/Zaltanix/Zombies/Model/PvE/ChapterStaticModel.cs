using System.Collections.Generic;

namespace Zaltanix.Zombies.Model.PvE
{
    /// <summary>
    /// A chapter of the catalog: its levels in the order they are played.
    /// </summary>
    public class ChapterStaticModel
    {
        public string id;
        public List<LevelStaticModel> levels = new List<LevelStaticModel>();
    }
}
