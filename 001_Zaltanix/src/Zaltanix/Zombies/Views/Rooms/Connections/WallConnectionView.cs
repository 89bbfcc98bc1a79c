using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Connections;

namespace Zaltanix.Zombies.Views.Rooms.Connections
{
    /// <summary>
    /// The wall piece of a connection; its art is all it shows.
    /// </summary>
    public class WallConnectionView : View<WallConnection>
    {
        protected override void Show(WallConnection model)
        {
        }
    }
}
