using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Connections;

namespace Zaltanix.Zombies.Views.Rooms.Connections
{
    /// <summary>
    /// The door piece of a connection; its art is all it shows.
    /// </summary>
    public class DoorConnectionView : View<DoorConnection>
    {
        protected override void Show(DoorConnection model)
        {
        }
    }
}
