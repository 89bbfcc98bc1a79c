using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Connections;

namespace Zaltanix.Zombies.Views.Rooms.Connections
{
    /// <summary>
    /// The open piece of a connection; its art is all it shows.
    /// </summary>
    public class OpenConnectionView : View<OpenConnection>
    {
        protected override void Show(OpenConnection model)
        {
        }
    }
}
