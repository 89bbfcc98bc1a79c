/*
 * Pooled controller pairing room models with building-info views; all behaviour comes from its
 * generic base.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;

public class RoomBuildingInfoController : PooledController<RoomModel, RoomBuildingInfoView>
{
}
