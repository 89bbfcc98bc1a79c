using System.Linq;
using UnityEngine.UI;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.States.MainScene;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The menu shown while a new room is placed ("UI_BuildingMenu"). Its save button is on only where the room can be built:
    /// saving keeps the room where it stands and goes on to place its improvements (the room is built when they are saved);
    /// cancelling goes back to management, which drops the room.
    /// </summary>
    public class BuildingMenu : Menu
    {
        public Button SaveButton;

        [Inject] private BaseCampController _baseCampController;
        [Inject] private RoomBuilderController _roomBuilderController;

        public void OnSaveButtonClick()
        {
            var builder = _roomBuilderController.View;
            var room = builder.EditedRoomView != null ? builder.EditedRoomView.Model : null;
            if (room == null || !builder.SaveChanges(true))
            {
                return;
            }
            var states = _baseCampController.View.statesController;
            var edit = states.states.OfType<EditImprovementsState>().First();
            edit.RoomToEdit = room;
            edit.TargetGadget = room.MainImprovement != null ? room.MainImprovement.Template.id : null;
            states.ChangeState(edit.Id);
        }

        public void OnCancelButtonClick()
        {
            _baseCampController.View.EnterManagementMode();
        }

        public override void OnNativeBackButtonClick()
        {
            OnCancelButtonClick();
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
