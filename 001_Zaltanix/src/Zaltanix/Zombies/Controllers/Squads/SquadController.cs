using System.Collections.Generic;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.Views.Characters;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Squads
{
    /// <summary>
    /// Shows a squad's characters and walks characters over the base camp grid: a path runs along
    /// the character's floor to the goal's column, then climbs to the goal's floor.
    /// </summary>
    public class SquadController : MonoBehaviour
    {
        [Inject] private CharactersController _charactersController;
        [Inject] private PathfinderController _pathfinderController;
        [Inject(Id = "player", Optional = true)] private Faction _playerFaction;

        public Transform ViewParent;

        private readonly List<CharacterView> _shownViews = new List<CharacterView>();

        /// <summary>
        /// Shows each character of the squad under the parent; empty slots are skipped.
        /// </summary>
        public void Show(Squad squad, Transform parent)
        {
            for (int i = 0; i < squad.Characters.Length; i++)
            {
                Character character = squad.Characters[i];
                if (character == null)
                    continue;

                CharacterView view = _charactersController.Show(character.TemplateId, character) as CharacterView;
                if (view == null)
                    continue;

                if (parent != null)
                    view.transform.SetParent(parent, true);
                if (!_shownViews.Contains(view))
                    _shownViews.Add(view);
            }
        }

        /// <summary>
        /// The player's live characters on the field: the ones shown here and those shown by others.
        /// </summary>
        private List<CharacterView> GetPlayerViews()
        {
            List<CharacterView> views = new List<CharacterView>();
            foreach (CharacterView view in FindObjectsOfType<CharacterView>())
            {
                if (view.Model == null || view.Model.IsDead)
                    continue;
                if (_playerFaction != null && view.Model.Faction != _playerFaction && !_shownViews.Contains(view))
                    continue;
                views.Add(view);
            }
            return views;
        }

        /// <summary>
        /// Readies the player's characters to take paths: stopped, with movement on.
        /// </summary>
        public void InitializeCharactersPathfinding()
        {
            foreach (CharacterView view in GetPlayerViews())
            {
                if (view.MovementController == null)
                    continue;
                view.MovementController.ToggleMovementLogic(true);
                view.MovementController.Stop();
            }
        }

        public void MoveAllSquadToPositionInGrid(Vector2 coords)
        {
            foreach (CharacterView view in GetPlayerViews())
            {
                MoveCharacterToPositionInGrid(view, (int)coords.x, (int)coords.y, true);
            }
        }

        /// <summary>
        /// Sends the character to the walking line of the grid cell; with roomTargeting the cell
        /// is also kept as the character's room target.
        /// </summary>
        public void MoveCharacterToPositionInGrid(CharacterView view, int x, int y, bool roomTargeting = false)
        {
            if (roomTargeting)
                view.SetRoomTargeting(x, y);

            Vector3 position = new Vector3(
                x * _pathfinderController.SectorDimensions.x,
                y * _pathfinderController.SectorDimensions.y + _pathfinderController.NodeYAxisOffset,
                _pathfinderController.NodeZDepth);
            MoveCharacterToPosition(view, position);
        }

        /// <summary>
        /// Sends the character to a point in a room, on the walking line of the floor it lies on.
        /// </summary>
        public void MoveCharacterToRoomPosition(CharacterView view, Vector3 position)
        {
            float floorHeight = _pathfinderController.SectorDimensions.y;
            float offset = _pathfinderController.NodeYAxisOffset;
            int floor = floorHeight > 0 ? Mathf.RoundToInt((position.y - offset) / floorHeight) : 0;
            MoveCharacterToPosition(view, new Vector3(position.x, floor * floorHeight + offset, position.z));
        }

        public void MoveCharacterToPosition(CharacterView view, Vector3 position)
        {
            view.MovementController.SetAsWaitingForPath();
            view.MovementController.Move(BuildPath(view.transform.position, position));
        }

        /// <summary>
        /// Onto the walking line from off the camp (a deploy area), along the start's floor to the
        /// goal's column, then up or down to the goal.
        /// </summary>
        private List<Vector3> BuildPath(Vector3 from, Vector3 to)
        {
            List<Vector3> path = new List<Vector3>();
            if (Mathf.Abs(from.z - _pathfinderController.NodeZDepth) > 1f)
            {
                path.Add(new Vector3(from.x, from.y, _pathfinderController.NodeZDepth));
            }
            if (Mathf.Abs(from.y - to.y) > 0.01f && Mathf.Abs(from.x - to.x) > 0.01f)
            {
                path.Add(new Vector3(to.x, from.y, to.z));
            }
            path.Add(to);
            return path;
        }
    }
}
