using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zenject;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The local player's rooms, built from the player's state (after login) by the scene that
    /// shows them, each with the player's improvements in their slots, on the player's side.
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
        private IWarehouse<RoomImprovement> _improvements;
        [Inject(Id = "player")]
        private Faction _playerFaction;

        [Inject]
        private void Build()
        {
            foreach (string id in _dynamicModel.Rooms)
            {
                RoomDynamicModel data = _dynamicModel.GetRoom(id);
                RoomModel room = _roomFactory.Create(_staticModel.GetRoom(data.templateId), data);
                room.Faction = _playerFaction;
                Register(id, room);
            }
            foreach (RoomImprovement improvement in _improvements)
            {
                Find(improvement.Data.roomId).Improvements[improvement.Data.index] = improvement;
            }
        }

        protected override bool ResolveReferences(RoomModel model)
        {
            return model.Template != null && model.Building != null;
        }
    }
}
