using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Combat;

namespace Zaltanix.Zombies.Model.Obstacles
{
    /// <summary>
    /// Something that blocks the way until destroyed (a door between rooms), with the health it
    /// can take and the side it belongs to.
    /// </summary>
    public class Obstacle : IModel, IFactionRelated
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public int MaxHealth { get; set; }
        public Faction Faction { get; set; }
    }
}
