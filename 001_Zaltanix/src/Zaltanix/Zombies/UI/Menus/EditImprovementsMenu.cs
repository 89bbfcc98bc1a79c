using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The menu shown while a room's improvements are rearranged ("UI_EditImprovementsMenu").
    /// Showing it starts the edit (RoomImprovementsEditorController), taps on the room's grid
    /// select the improvement under them, and save or cancel end it. A room just placed (from
    /// "Building") is created on save and dropped on cancel; then the base camp goes back to
    /// management. From any other state it goes back to that state.
    /// </summary>
    public class EditImprovementsMenu : Menu
    {
        [Inject] private RoomImprovementsEditorController _editorController;
        [Inject] private BaseCampController _baseCampController;

        private RoomModel _room;
        private string _improvementId;
        private RoomView _roomView;

        public void SetTarget(RoomModel room, string improvementId)
        {
            _room = room;
            _improvementId = improvementId;
        }

        /// <summary>
        /// A cell of the room's own grid, as its grid reports taps.
        /// </summary>
        public void ClickOnRoom(Vector2 gridPosition)
        {
            if (_roomView == null)
            {
                return;
            }
            _editorController.EditImprovementOnClick(_room, gridPosition);
        }

        public void OnSaveButtonClick()
        {
            if (_roomView != null)
            {
                _editorController.SaveChanges(_roomView);
            }
            GoBack();
        }

        public void OnCancelButtonClick()
        {
            if (_roomView != null)
            {
                _editorController.CancelChanges(_roomView);
            }
            GoBack();
        }

        public override void OnNativeBackButtonClick()
        {
            OnCancelButtonClick();
        }

        protected override void InitializeMenu()
        {
            _roomView = null;
        }

        protected override void ShowMenu()
        {
            _roomView = _editorController.Initialize(_room, _improvementId);
        }

        protected override void HideMenu()
        {
            if (_roomView != null)
            {
                _editorController.OnHideMenu(_roomView);
                _roomView = null;
            }
        }

        protected override void CleanMenu()
        {
            _room = null;
            _improvementId = null;
        }

        private void GoBack()
        {
            var states = _baseCampController.View.statesController;
            states.ChangeState(states.PreviousStateId == "Building" ? "Management" : states.PreviousStateId);
        }
    }
}
