/*
 * Asks the player whether to finish a room's construction instantly for a premium cost, and
 * reports the choice through two callbacks. Setup must come before Show, because ShowMenu reads
 * the suggested and target rooms to fill the cost and description labels. Accepting finishes the
 * build through the room system, refreshes that room's view, hides the popup and runs the accept
 * callback; refusing only hides and runs the refuse callback. CleanMenu drops both callbacks.
 */
using System;
using zaltanix.buildings;
using zaltanix.coreserver.controllers;
using zaltanix.ui;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Localization;
using TMPro;
using Zenject;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils;

namespace Zaltanix.Zombies.UI.Menus
{
    public class FinishRoomPopup : Menu
    {
        [Inject] private BuildingsController _buildingsController;
        [Inject] private RoomSystem _roomSystem;
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private RoomController _roomsController;

        private Action _onAcceptAction;
        private Action _onRefuseAction;

        private RoomModel _suggestedRoom;
        private RoomStaticModel _targetRoom;

        public FormattedLocalizedLabel descriptionLabel;
        public TextMeshProUGUI costAmountLabel;
        public void Setup(RoomModel suggestedBuilding, RoomStaticModel targetBuilding, Action onAcceptAction, Action onRefuseAction)
        {
            _suggestedRoom = suggestedBuilding;
            _targetRoom = targetBuilding;
            _onAcceptAction = onAcceptAction;
            _onRefuseAction = onRefuseAction;
        }

        public void OnAcceptButtonClicked()
        {
            // The room view is updated right after, so the finished state shows without waiting
            // for another refresh.
            _roomSystem.FinishBuildInstantly(_suggestedRoom.Id, isWidgetAction: true);
            _roomsController.FindView(_suggestedRoom).UpdateView(_suggestedRoom);
            Hide(false);
            // The callback runs after Hide, so it sees the popup already closed.
            _onAcceptAction.Invoke();
        }

        public void OnRefuseButtonClicked()
        {
            Hide(false);
            _onRefuseAction.Invoke();
        }

        protected override void ShowMenu()
        {
            // Cost depends on the building id and the room's current level; "N0" formats it with
            // no decimal places.
            var cost = _buildingsController.CalculateFinishPremiumCost(_suggestedRoom.Building.Id, _suggestedRoom.Level);
            costAmountLabel.text = (cost).ToDotSeparated("N0");

            // Room ids are upper-cased to form the localization keys in the Rooms category; the
            // two names fill the description in that order.
            var roomName = LocalizationSystem.Localize(_suggestedRoom.Template.id.ToUpper(), LocalizationSystem.ECategory.Rooms);
            var targetRoomName = LocalizationSystem.Localize(_targetRoom.id.ToUpper(), LocalizationSystem.ECategory.Rooms);
            descriptionLabel.Localize(roomName, targetRoomName);
        }

        protected override void HideMenu()
        {

        }

        protected override void InitializeMenu()
        {

        }

        protected override void CleanMenu()
        {
            _onAcceptAction = null;
            _onRefuseAction = null;
        }
    }
}
