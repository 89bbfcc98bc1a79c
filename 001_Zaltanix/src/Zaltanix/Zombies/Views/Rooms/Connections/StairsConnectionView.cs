using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Connections;

namespace Zaltanix.Zombies.Views.Rooms.Connections
{
    /// <summary>
    /// The stairs piece of a connection; its art is all it shows.
    /// </summary>
    public class StairsConnectionView : View<StairsConnection>
    {
        protected override void Show(StairsConnection model)
        {
        }
    }
}
