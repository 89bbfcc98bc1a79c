using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Model.PvE
{
    /// <summary>
    /// A chapter of levels played in order; the player's progress in it is the index of the next
    /// level (the "arena" chapter holds the tutorial arena's battles).
    /// </summary>
    public class Chapter : IModel
    {
        public string Id { get; set; }
        public IList<Level> Levels { get; private set; }

        public Chapter(string id)
        {
            Id = id;
            Levels = new List<Level>();
        }

        public Chapter(string id, IList<Level> levels)
        {
            Id = id;
            Levels = levels;
        }
    }
}
