/*
 * Runs the battle phase. On entry it requests the gameplay menu, and the callback shows the menu,
 * sets up its characters and then the squad's pathfinding. The music and unpausing start at once
 * without waiting for that callback. A tap on the grid goes first to a selected skill; otherwise,
 * when tap movement is on, it sends the whole squad to the tapped room and logs an analytics
 * event. On exit the resource production visuals come back, the menu is hidden and the music
 * stops.
 */
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Controllers.Squads;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils.Behaviours.States;
using Zaltanix.Zombies.Utils.Input.Events;
using Zaltanix.Zombies.Views.Rooms;
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI;
using zaltanix.ui;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.States.BattleScene
{
    public class BattleState : State
    {
        [Inject] UIController _ui;
        [Inject] MenuProvider _menuProvider;
        [Inject] SquadController _squadController;
        [Inject] BaseCampController _baseCampController;
        [Inject] CharactersController _charactersController;
        [Inject] IWarehouse<Squad> _squadWarehouse;
        [Inject] BattleController _battleController;
        [Inject] SkillController _skillController;
        GameplayMenu _gameplayMenu;
        [Inject] RoomController _roomsController;
        [Inject] AudioSystem _audioSystem;
        [Inject] private Core.Analytics.IAnalyticsProvider _analytics;

        /// <summary>
        /// Static, so one switch covers every instance. When it is false, a tap that no skill takes
        /// does nothing.
        /// </summary>
        public static bool enableTapMovement = true;

        protected override void OnEnter()
        {
            _menuProvider.GetMenu<GameplayMenu>("UI_GameplayMenu", (menu) =>
            {
                _gameplayMenu = menu;
                _gameplayMenu.Initialize();
                _gameplayMenu.Show(false);
                _gameplayMenu.InitCharacters();
                InitGameplayData();
            });

            _audioSystem.Play("zombies_music_combat", AudioSystem.ECategory.MUSIC);

            _battleController.UnpauseGame();
        }

        void InitGameplayData()
        {
            _squadController.InitializeCharactersPathfinding();
        }

        protected override void OnExit()
        {
            EnableResourcesProductionVisuals();
            // Uses the menu stored by the OnEnter callback.
            _gameplayMenu.Hide(false);
            _audioSystem.Stop(AudioSystem.ECategory.MUSIC);
        }

        /// <summary>
        /// Move all bots on clicked room
        /// </summary>
        protected override void OnClickOnGrid(ClickOnGridEvent e)
        {
            // A skill chosen on the HUD takes the tap on a room.
            if (_skillController.StartSelectedSkill(e.position))
            {
                // The selected skill consumed this tap, so the squad does not move.
                return;
            }

            if (!enableTapMovement)
            {
                return;
            }

            // Null when the tap position has no room in the current base camp.
            var targetRoom = _baseCampController.GetRoom(_baseCampController.View.Model, e.position);
            if (targetRoom == null)
            {
                return;
            }

            var targetRoomView = _roomsController.FindView(targetRoom);

            if (targetRoomView == null)
            {
                return;
            }
            
            targetRoomView.OnClicked();
            // The squad heads for the middle sector of the tapped room, not the exact tapped cell.
            Vector2 coords = targetRoomView.Model.ReturnMiddleSectorCoordsInGrid();
            _squadController.MoveAllSquadToPositionInGrid(coords);
            SendTapMovementAnalytic();
        }

        protected override void OnLongClickOnGrid(LongClickOnGridEvent e)
        {
            Debug.Log("<Battle> == Long click");
        }

        /// <summary>
        /// Enable visuals for resource production
        /// </summary>
        protected void EnableResourcesProductionVisuals()
        {
            // Visits every room of the base camp and skips rooms without a ResourcesProduction
            // component. This undoes DisableResourcesProductionVisuals from DeployState.
            foreach (RoomModel roomModel in _baseCampController.View.Model)
            {
                RoomView roomView = _roomsController.FindView(roomModel);
                Utils.Behaviours.Rooms.ResourcesProduction resources = roomView.GetComponent<Utils.Behaviours.Rooms.ResourcesProduction>();
                if (resources != null)
                {
                    resources.ShowVisuals();
                }
            }
        }

        private void SendTapMovementAnalytic()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            var tags = new List<string> { "Gameplay", "Movement" };
            // Sends TAP_MOVEMENT with no data, the Gameplay and Movement tags, and a value of 0.
            var designEvent = new DesignEvent("TAP_MOVEMENT", data, tags, 0.0f);
            _analytics.SendEvent(designEvent);
        }

    }
}
