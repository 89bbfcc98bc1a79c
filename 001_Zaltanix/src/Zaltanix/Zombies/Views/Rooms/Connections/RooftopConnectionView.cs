using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Connections;

namespace Zaltanix.Zombies.Views.Rooms.Connections
{
    /// <summary>
    /// The rooftop piece of a connection; its art is all it shows.
    /// </summary>
    public class RooftopConnectionView : View<RooftopConnection>
    {
        protected override void Show(RooftopConnection model)
        {
        }
    }
}
