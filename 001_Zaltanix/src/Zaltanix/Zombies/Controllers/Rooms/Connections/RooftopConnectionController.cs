/*
 * Pools RooftopConnectionView instances for RooftopConnection models through the generic
 * PooledController, with no members of its own.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Connections;
using Zaltanix.Zombies.Views.Rooms.Connections;

namespace Zaltanix.Zombies.Controllers.Rooms.Connections
{
    public class RooftopConnectionController : PooledController<RooftopConnection, RooftopConnectionView>{}
}
