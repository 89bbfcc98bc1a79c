/*
 * Room button controller that takes all of its pooling by type from its base.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;

namespace Zaltanix.Zombies.Controllers.Rooms
{
    public class RoomButtonController : PooledByTypeController
    {
    }
}
