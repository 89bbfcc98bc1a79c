using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The menu shown while a new improvement is placed in a room ("UI_BuildImprovementsMenu").
    /// Showing it starts the placement (RoomImprovementsBuildController), taps on the room's grid
    /// select the improvement under them, and save or cancel end it and go back to the previous
    /// state.
    /// </summary>
    public class BuildImprovementsMenu : Menu
    {
        [Inject] private RoomImprovementsBuildController _buildController;
        [Inject] private BaseCampController _baseCampController;

        private RoomModel _room;
        private string _improvementId;
        private bool _buildInstantly;
        private RoomView _roomView;

        public void SetTarget(RoomModel room, string improvementId)
        {
            _room = room;
            _improvementId = improvementId;
        }

        public void SetBuildInstantly(bool buildInstantly)
        {
            _buildInstantly = buildInstantly;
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
            _buildController.EditImprovementOnClick(_room, gridPosition);
        }

        public void OnSaveButtonClick()
        {
            if (_roomView != null)
            {
                _buildController.SaveChanges(_roomView);
            }
            GoBack();
        }

        public void OnCancelButtonClick()
        {
            if (_roomView != null)
            {
                _buildController.CancelChanges(_roomView);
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
            _roomView = _buildController.Initialize(_room, _improvementId, _buildInstantly);
        }

        protected override void HideMenu()
        {
            if (_roomView != null)
            {
                _buildController.OnHideMenu(_roomView);
                _roomView = null;
            }
        }

        protected override void CleanMenu()
        {
            _room = null;
            _improvementId = null;
            _buildInstantly = false;
        }

        private void GoBack()
        {
            var states = _baseCampController.View.statesController;
            states.ChangeState(states.PreviousStateId);
        }
    }
}
