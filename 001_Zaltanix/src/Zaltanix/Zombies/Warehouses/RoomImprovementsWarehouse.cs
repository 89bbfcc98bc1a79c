using zaltanix.corebase;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zenject;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The local player's room improvements, built from the player's state (after login) by the
    /// scene that shows them.
    /// </summary>
    public class RoomImprovementsWarehouse : DataWarehouse<RoomImprovement>
    {
        [Inject]
        private GameStaticModel _staticModel;
        [Inject(Id = "localplayer")]
        private GameDynamicModel _dynamicModel;

        [Inject]
        private void Build()
        {
            foreach (string id in _dynamicModel.RoomImprovements)
            {
                RoomImprovementDynamicModel data = _dynamicModel.GetRoomImprovement(id);
                Register(id, RoomImprovement.Create(_staticModel.GetRoomImprovement(data.templateId), data));
            }
        }

        protected override bool ResolveReferences(RoomImprovement model)
        {
            return model.Template != null;
        }
    }
}
