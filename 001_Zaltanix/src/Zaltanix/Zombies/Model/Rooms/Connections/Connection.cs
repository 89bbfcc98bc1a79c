using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Model.Rooms.Connections
{
    /// <summary>
    /// The joint between two neighbouring cells of a base camp; its kind (open, door, wall,
    /// stairs, rooftop) is its subclass.
    /// </summary>
    public class Connection : IModel
    {
        public string Id { get; set; }
    }
}
