using zaltanix.corebase;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zenject;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The local player's rooms, built from the player's state (after login) by the scene that shows them, each with its
    /// improvements in their slots.
    /// </summary>
    public class RoomsWarehouse : DataWarehouse<RoomModel>
    {
        [Inject]
        private RoomModel.Factory _roomFactory;
        [Inject]
        private GameStaticModel _staticModel;
        [Inject(Id = "localplayer")]
        private GameDynamicModel _dynamicModel;

        [Inject]
        private void Build()
        {
            foreach (string id in _dynamicModel.Rooms)
            {
                RoomDynamicModel data = _dynamicModel.GetRoom(id);
                Register(id, _roomFactory.Create(_staticModel.GetRoom(data.templateId), data));
            }
            foreach (string id in _dynamicModel.RoomImprovements)
            {
                RoomImprovementDynamicModel data = _dynamicModel.GetRoomImprovement(id);
                RoomModel room = Find(data.roomId);
                room.Improvements[data.index] = new RoomImprovement(_staticModel.GetRoomImprovement(data.templateId), data);
            }
        }

        protected override bool ResolveReferences(RoomModel model)
        {
            return model.Template != null && model.Building != null;
        }
    }
}
