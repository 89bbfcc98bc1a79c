using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.BaseCamps;

namespace Zaltanix.Zombies.Model.PvE
{
    /// <summary>
    /// One level of a chapter: the enemy base camp (its rooms and characters) the player attacks.
    /// </summary>
    public class Level : IModel
    {
        public string Id { get; set; }
        public BaseCamp BaseCamp { get; private set; }

        public Level(string id, BaseCamp baseCamp)
        {
            Id = id;
            BaseCamp = baseCamp;
        }
    }
}
