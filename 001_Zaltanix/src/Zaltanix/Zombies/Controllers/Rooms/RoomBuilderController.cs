/*
 * Binds the RoomBuilder model to RoomBuilderView through the generic MonoController base, adding
 * nothing of its own.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;

namespace Zaltanix.Zombies.Controllers.Rooms
{
    public class RoomBuilderController : MonoController<RoomBuilder, RoomBuilderView>
    {
    }
}
