using System.Linq;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.States.MainScene;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The base camp's build menu ("UI_BuildMenu"), the catalog of rooms to build; hidden while a room is placed.
    /// A room's button sends the camp to placing a room of that template, once the room's worker is free and its first
    /// level's cost is there (ResourcesController opens its popups otherwise).
    /// </summary>
    public class BuildMenu : Menu
    {
        [Inject] private BaseCampController _baseCampController;
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private ResourcesController _resourcesController;

        public void OnRoomButtonClick(string templateId)
        {
            var room = _gameStaticModel.GetRoom(templateId);
            var building = _gameStaticModel.GetBuilding(room.building_static_id);
            _resourcesController.CheckBuilder(room, () => _resourcesController.CheckResource(building.build_resource_1[0], building.build_cost_1[0], () =>
            {
                var states = _baseCampController.View.statesController;
                states.states.OfType<BuildingState>().First().RoomToBuild = room;
                states.ChangeState("Building");
            }), () => { });
        }

        protected override void InitializeMenu()
        {
        }

        protected override void ShowMenu()
        {
        }

        protected override void HideMenu()
        {
        }

        protected override void CleanMenu()
        {
        }
    }
}
