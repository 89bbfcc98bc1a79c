/*
 * Runs the deploy phase that comes before battle. On entry it takes two markers from a pool and
 * places them just past the leftmost and rightmost free sectors of the ground level. It then
 * sweeps the camera from one marker to the other, hides resource production visuals and shows
 * health bars. A tap on the plane near either marker plays a DOTween sequence: it zooms in, spawns
 * squad "1" there, restores the camera and calls EnterBattleMode, while _isDeploying keeps later
 * taps out. On exit both markers go back to the pool and the music stops.
 */
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Behaviours.Rooms;
using Zaltanix.Zombies.Utils.Behaviours.States;
using Zaltanix.Zombies.Utils.Input.Events;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Rooms;
using zaltanix.ui;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Zaltanix.Zombies.UI.Menus;

namespace Zaltanix.Zombies.States.BattleScene
{
    public class DeployState : State
    {
        [Inject] MenuProvider _menuProvider;
        [Inject] BaseCampController _baseCampController;
        [Inject] CharactersController _charactersController;
        [Inject] IWarehouse<Squad> _squadWarehouse;
        [Inject(Id = "deployAreasPool")] ObjectPool _deployAreasPool;
        [Inject(Id = "mainCamera")] CameraBoxedZoom _camera;
        [Inject(Id = "player")] Faction _playerFaction;
        [Inject] private AudioSystem _audioSystem;
        [Inject] private OneShotFXSystem _fxSystem;

        GameObject _leftDeployArea;
        GameObject _rightDeployArea;
        Vector3 _leftDeployCameraPosition;
        Vector3 _rightDeployCameraPosition;
        bool _isDeploying;
        bool _focusedLeft;
        GameplayMenu _gameplayMenu;
        [Inject] RoomController _roomsController;

        protected override void OnEnter()
        {
            // Reset on every entry so that a tap can start a new deploy.
            _isDeploying = false;

            Vector3 leftAreaSpawnPoint, rightAreaSpawnPoint;
            var bc = _baseCampController.View.Model;
            // The left marker sits half a cell outside the leftmost free sector. With cellWidth 4
            // and that sector at x 10, the marker lands at x 8. The right marker mirrors this,
            // half a cell past the rightmost sector.
            leftAreaSpawnPoint = _baseCampController.View.mouseToGrid.ConvertToWorldPosition(
                    _baseCampController.LeftmostAvailableSector(bc, bc.GroundLevel))
                - Vector3.right * _baseCampController.View.mouseToGrid.cellWidth / 2;

            rightAreaSpawnPoint = _baseCampController.View.mouseToGrid.ConvertToWorldPosition(
                    _baseCampController.RightmostAvailableSector(bc, bc.GroundLevel))
                + Vector3.right * _baseCampController.View.mouseToGrid.cellWidth / 2;

            // Both markers are shifted 2 units along z.
            leftAreaSpawnPoint.z += 2;
            rightAreaSpawnPoint.z += 2;

            _leftDeployArea = _deployAreasPool.Provide();
            // The base camp's own leftDeployArea transform and the pooled marker get the same
            // position. Tap checks and the touch effect read that transform, not the pooled
            // object.
            _baseCampController.View.leftDeployArea.position = leftAreaSpawnPoint;
            _leftDeployArea.transform.position = leftAreaSpawnPoint;
            // The camera aims at a point 4 units above each marker.
            _leftDeployCameraPosition = leftAreaSpawnPoint + Vector3.up * 4;

            _rightDeployArea = _deployAreasPool.Provide();
            _baseCampController.View.rightDeployArea.position = rightAreaSpawnPoint;
            _rightDeployArea.transform.position = rightAreaSpawnPoint;
            _rightDeployCameraPosition = rightAreaSpawnPoint + Vector3.up * 4;

            // One zoom level, taken from the base camp model, is used for both camera stops.
            float cameraDefaultZoom = _baseCampController.CalculateDefaultCameraZoom(_baseCampController.View.Model);

            // _focusedLeft flips on each entry, so the sweep alternates. Starting from false, the
            // camera is placed at the right marker with 0, then moved to the left one with 3.0 and
            // an in-out cubic ease; the next entry does the reverse.
            if (_focusedLeft)
            {
                _focusedLeft = false;
                _camera.FocusOnPoint(_leftDeployCameraPosition, cameraDefaultZoom, 0f, true);
                _camera.FocusOnPoint(_rightDeployCameraPosition, cameraDefaultZoom, 3.0f, true)
                    .SetEase(Ease.InOutCubic);
            }
            else
            {
                _focusedLeft = true;
                _camera.FocusOnPoint(_rightDeployCameraPosition, cameraDefaultZoom, 0f, true);
                _camera.FocusOnPoint(_leftDeployCameraPosition, cameraDefaultZoom, 3.0f, true)
                    .SetEase(Ease.InOutCubic);
            }

            // The menu arrives through a callback, so _gameplayMenu may still be unset right after
            // this call.
            _menuProvider.GetMenu<GameplayMenu>("UI_GameplayMenu", (menu) =>
            {
                _gameplayMenu = menu;
                _gameplayMenu.Initialize();
                _gameplayMenu.Show(false);
            });

            DisableResourcesProductionVisuals();

            _audioSystem.Play("zombies_jingle_splash", AudioSystem.ECategory.MUSIC, 1, AudioSystem.EPlayMode.SKIP_IF_PLAYING);

            // Health bars are shown for the characters of both the base camp model and squad "1".
            // Null entries and characters without a view are skipped.
            for (int i = 0; i < _baseCampController.View.Model.Characters.Count; i++)
            {
                var character = _baseCampController.View.Model.Characters[i];
                if (character == null)
                {
                    continue;
                }

                var characterView = _charactersController.FindView(character);
                if (characterView == null)
                {
                    continue;
                }

                characterView.ShowHealth();
            }
            
            // Squad "1" is the only squad this state deploys, here and in both spawn methods.
            Squad squad = _squadWarehouse.Find("1");
            for (int i = 0; i < squad.Characters.Length; ++i)
            {
                var character = squad.Characters[i];
                if (character == null)
                {
                    continue;
                }

                var characterView = _charactersController.FindView(character);
                if (characterView == null)
                {
                    continue;
                }

                characterView.ShowHealth();
            }

            _baseCampController.View.SelectWarehouses();
        }

        protected override void OnExit()
        {
            // Returns the two markers taken from the pool in OnEnter.
            _deployAreasPool.Free(_leftDeployArea);
            _deployAreasPool.Free(_rightDeployArea);

            _audioSystem.Stop(AudioSystem.ECategory.MUSIC);
        }

        /// <summary>
        /// We respond to the player clicking the plane instead of clicking the grid, in order to
        /// better enhance the player experience
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClickOnPlane(ClickOnPlaneEvent e)
        {
            // Once a deploy has started, further taps are ignored.
            if (_isDeploying)
                return;

            // A tap within 5 units on X of an area deploys there. If both areas are that close,
            // the left one deploys.
            float distance = UnityEngine.Mathf.Abs(e.position.x - _baseCampController.View.leftDeployArea.position.x);

            // The sequence is created for every tap, but it only gets steps when a marker is
            // within range.
            Sequence seq = DOTween.Sequence();

            if (distance < 5)
            {
                _isDeploying = true;
                _fxSystem.Play("FX_TouchDeploySquad", _baseCampController.View.leftDeployArea.position);
                _audioSystem.Play("deploy_characters", AudioSystem.ECategory.HERO, 1, AudioSystem.EPlayMode.SKIP_IF_PLAYING, AudioSystem.EPriority.HIGH);

                // The steps run in this order: lock the camera, zoom toward a point 1 unit below
                // the marker's camera target with 4 and 0.5, spawn the squad, wait, return the
                // camera, unlock it and enter battle mode.
                seq.AppendCallback(() =>
                {
                    _camera.DisableMovement();
                });
                seq.Append(_camera.FocusOnPoint(_leftDeployCameraPosition - Vector3.up, 4, 0.5f, true));
                seq.AppendCallback(() =>
                {
                    SpawnCharactersOnLeftArea();
                });
                // Waits one second between the spawn and the camera's return.
                seq.AppendInterval(1f);
                seq.Append(_camera.RevertToPreviousPosition());
                seq.AppendCallback(() =>
                {
                    _camera.EnableMovement();
                    // Battle mode is entered only after the camera is back and its movement is
                    // re-enabled.
                    GoToBattle();
                });
            }

            distance = UnityEngine.Mathf.Abs(e.position.x - _baseCampController.View.rightDeployArea.position.x);
            // Testing _isDeploying, which the left branch sets, stops one tap from appending a
            // second set of steps to the same sequence.
            if (distance < 5 && !_isDeploying)
            {
                _isDeploying = true;
                _fxSystem.Play("FX_TouchDeploySquad", _baseCampController.View.rightDeployArea.position);

                seq.AppendCallback(() =>
                {
                    _camera.DisableMovement();
                });
                seq.Append(_camera.FocusOnPoint(_rightDeployCameraPosition - Vector3.up, 4, 0.5f, true));
                seq.AppendCallback(() =>
                {
                    SpawnCharactersOnRightArea();
                });
                seq.AppendInterval(1f);
                seq.Append(_camera.RevertToPreviousPosition());
                seq.AppendCallback(() =>
                {
                    _camera.EnableMovement();
                    GoToBattle();
                });
            }
        }

        protected void GoToBattle()
        {
            _baseCampController.View.EnterBattleMode();
        }
        
        protected void SpawnCharactersOnLeftArea()
        {
            // Each filled slot is given the player faction, shown as a view and moved to the left
            // spawn point; empty slots are skipped.
            Squad squad = _squadWarehouse.Find("1");

            for (int i = 0; i < squad.Characters.Length; ++i)
            {
                var character = squad.Characters[i];

                if (character == null)
                {
                    continue;
                }

                // Spawns on either side take the player's faction.
                character.Faction = _playerFaction;
                var view = _charactersController.Show(character.TemplateId, character) as CharacterView;
                _baseCampController.View.MoveToLeftSpawnPoint(view);
            }
        }

        protected void SpawnCharactersOnRightArea()
        {
            Squad squad = _squadWarehouse.Find("1");

            for (int i = 0; i < squad.Characters.Length; ++i)
            {
                Character c = squad.Characters[i];
                if (c == null)
                {
                    continue;
                }

                // Same as the left spawn, except that the views move to the right spawn point.
                c.Faction = _playerFaction;
                var view = _charactersController.Show(squad.Characters[i].TemplateId, squad.Characters[i]) as CharacterView;
                _baseCampController.View.MoveToRightSpawnPoint(view);
            }
        }

        /// <summary>
        /// Disable visual for resource generation on all rooms
        /// </summary>
        protected void DisableResourcesProductionVisuals()
        {
            // Hides the production visuals of every room that has a ResourcesProduction component.
            // BattleState shows them again when it exits.
            foreach (RoomModel roomModel in _baseCampController.View.Model)
            {
                RoomView roomView = _roomsController.FindView(roomModel);
                ResourcesProduction resources = roomView.GetComponent<ResourcesProduction>();
                if (resources != null)
                {
                    resources.HideVisuals();
                }
            }
        }
    }
}
