/*
 * Pairs a RoomModel with its RoomInfoOverlayView through the generic MonoController base, with no
 * members of its own.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;

namespace Zaltanix.Zombies.Controllers.Rooms
{
    public class RoomInfoOverlayController : MonoController<RoomModel, RoomInfoOverlayView>
    {
    }
}
