using System.Linq;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.States.MainScene;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The base camp's build menu ("UI_BuildMenu"), the catalog of rooms to build; hidden while a room is placed.
    /// A room's button sends the camp to placing a room of that template.
    /// </summary>
    public class BuildMenu : Menu
    {
        [Inject] private BaseCampController _baseCampController;
        [Inject] private GameStaticModel _gameStaticModel;

        public void OnRoomButtonClick(string templateId)
        {
            var states = _baseCampController.View.statesController;
            states.states.OfType<BuildingState>().First().RoomToBuild = _gameStaticModel.GetRoom(templateId);
            states.ChangeState("Building");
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
