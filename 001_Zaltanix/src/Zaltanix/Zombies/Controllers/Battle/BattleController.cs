using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Squads;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Battle
{
    /// <summary>
    /// Keeps the state of a battle: paused (from the deploy until BattleState unpauses it, and again
    /// once it ends), the rooms the squad has broken into, the squad's dead and the resources
    /// plundered from the opponent's warehouses. The battle is won when every warehouse of the
    /// Battle is plundered and lost when the whole squad "1" is dead. IsTutorialArena tells the
    /// scene that the tutorial arena is still to be played.
    /// </summary>
    public class BattleController : MonoBehaviour
    {
        public const string SquadId = "1";

        [Inject(Optional = true)] private Model.Combat.Battle _battle;
        [Inject(Optional = true)] private IWarehouse<RoomModel> _roomsWarehouse;
        [Inject(Optional = true)] private IWarehouse<Squad> _squadWarehouse;
        [Inject(Optional = true)] private CharactersController _charactersController;
        [Inject(Optional = true)] private BaseCampController _baseCampController;

        private bool _paused = true;
        private readonly HashSet<string> _deadCharacters = new HashSet<string>();
        private readonly HashSet<string> _enteredRooms = new HashSet<string>();

        /// <summary>
        /// Raised once when the battle ends; true when it was won.
        /// </summary>
        public event Action<bool> OnBattleFinished;

        public event Action<RoomModel> OnRoomEntered;

        public event Action<string> OnCharacterDied;

        public bool IsTutorialArena { get; set; }

        public bool IsFinished { get; private set; }

        public bool IsVictory { get; private set; }

        /// <summary>
        /// The resources taken from the warehouses plundered so far.
        /// </summary>
        public int PlunderedResources { get; private set; }

        public int PlunderedWarehouses { get; private set; }

        /// <summary>
        /// What all the opponent's warehouses hold together.
        /// </summary>
        public int TotalPlunderable
        {
            get
            {
                int total = 0;
                if (_battle != null)
                {
                    foreach (var amount in _battle.plunderables.Values)
                    {
                        total += amount;
                    }
                }
                return total;
            }
        }

        public int DeadCharacters
        {
            get { return _deadCharacters.Count; }
        }

        public bool IsBattlePaused()
        {
            return _paused;
        }

        public void PauseGame()
        {
            _paused = true;
        }

        /// <summary>
        /// A finished battle stays paused.
        /// </summary>
        public void UnpauseGame()
        {
            if (IsFinished)
            {
                return;
            }
            _paused = false;
        }

        /// <summary>
        /// The squad breaks into a room (its door fell); each room counts once. Its fog lifts and its
        /// improvements can be hit.
        /// </summary>
        public void EnterRoom(RoomModel room)
        {
            if (room == null || IsFinished || !_enteredRooms.Add(room.Id))
            {
                return;
            }
            var view = _baseCampController.GetRoomInBaseById(room.Id);
            view.DisableFogOfWar();
            foreach (var improvement in view.RoomImprovementViews)
            {
                improvement.coreCollider.enabled = true;
            }
            if (OnRoomEntered != null)
            {
                OnRoomEntered(room);
            }
        }

        /// <summary>
        /// While the battle runs, a unit of the squad standing still and not fighting in a warehouse
        /// of the battle that nobody plunders and is not plundered yet starts to plunder it; a plunder
        /// whose room got plundered meanwhile (its crate broken) stops, so a room is plundered once.
        /// </summary>
        private void Update()
        {
            var squad = _squadWarehouse != null && _battle != null && _charactersController != null ? _squadWarehouse.Find(SquadId) : null;
            if (squad == null)
            {
                return;
            }
            foreach (var character in squad.Characters)
            {
                var view = character != null ? _charactersController.FindView(character) : null;
                var plunder = view != null ? view.GetComponent<PlunderActionLogic>() : null;
                if (plunder != null && plunder.IsPlundering)
                {
                    if (plunder.RoomToPlunder.hasBeenPlundered) plunder.StopPlunder();
                    continue;
                }
                if (plunder == null || _paused || character.IsDead || view.MovementController.IsOnMovement || view.IsInCombat())
                {
                    continue;
                }
                var roomView = _baseCampController.View.GetRoomViewFromWorld(view.Position);
                var room = roomView != null ? roomView.Model : null;
                if (room != null && _battle.plunderables.ContainsKey(room.Id) && !room.isBeingPlundered && !room.hasBeenPlundered)
                {
                    plunder.StartPlunder(room);
                }
            }
        }

        public bool HasCharacterDied(string id)
        {
            return _deadCharacters.Contains(id);
        }

        public bool HasEnteredRoom(string roomId)
        {
            return _enteredRooms.Contains(roomId);
        }

        /// <summary>
        /// What the warehouse of this room holds for the plunderer, 0 when it holds nothing.
        /// </summary>
        public int GetWarehouseMaterialAmount(string roomId)
        {
            int amount;
            if (_battle == null || roomId == null || !_battle.plunderables.TryGetValue(roomId, out amount))
            {
                return 0;
            }
            return amount;
        }

        /// <summary>
        /// Counts again the warehouses plundered and what they held; all of them plundered wins.
        /// </summary>
        public void UpdateBattleResult()
        {
            if (IsFinished || _battle == null)
            {
                return;
            }

            int resources = 0;
            int plundered = 0;
            foreach (var pair in _battle.plunderables)
            {
                var room = _roomsWarehouse != null ? _roomsWarehouse.Find(pair.Key) : null;
                if (room != null && room.hasBeenPlundered)
                {
                    resources += pair.Value;
                    plundered++;
                }
            }
            PlunderedResources = resources;
            PlunderedWarehouses = plundered;

            if (_battle.plunderables.Count > 0 && plundered == _battle.plunderables.Count)
            {
                Finish(true);
            }
        }

        /// <summary>
        /// A character of either side died; the battle is lost once every character of the squad
        /// is dead.
        /// </summary>
        public void OnCharacterDead(string id)
        {
            if (IsFinished || !_deadCharacters.Add(id))
            {
                return;
            }
            if (OnCharacterDied != null)
            {
                OnCharacterDied(id);
            }

            var squad = _squadWarehouse != null ? _squadWarehouse.Find(SquadId) : null;
            if (squad == null)
            {
                return;
            }

            int members = 0;
            for (int i = 0; i < squad.Characters.Length; i++)
            {
                var character = squad.Characters[i];
                if (character == null)
                {
                    continue;
                }
                members++;
                if (!_deadCharacters.Contains(character.Id) && !character.IsDead)
                {
                    return;
                }
            }

            if (members > 0)
            {
                Finish(false);
            }
        }

        private void Finish(bool victory)
        {
            IsFinished = true;
            IsVictory = victory;
            PauseGame();
            Debug.Log("<Battle> finished, " + (victory ? "won" : "lost") + ", plundered " + PlunderedResources);
            if (OnBattleFinished != null)
            {
                OnBattleFinished(victory);
            }
        }
    }
}
