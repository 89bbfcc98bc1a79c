using System.Collections.Generic;
using TMPro;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Views.Rooms;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The battle's HUD: the squad's characters still alive, the resources plundered so far and,
    /// once the battle ends, whether it was won.
    /// </summary>
    public class GameplayMenu : Menu
    {
        public TextMeshProUGUI charactersLabel;
        public TextMeshProUGUI plunderLabel;
        public TextMeshProUGUI resultLabel;

        [Inject] private BattleController _battleController;
        [Inject] private IWarehouse<Squad> _squadWarehouse;

        private readonly List<Character> _characters = new List<Character>();
        private readonly List<string> _plunderedRooms = new List<string>();

        public int PlunderedResources { get; private set; }

        /// <summary>
        /// Takes the characters of the deployed squad, whose lives the HUD counts.
        /// </summary>
        public void InitCharacters()
        {
            _characters.Clear();
            var squad = _squadWarehouse.Find(BattleController.SquadId);
            if (squad != null)
            {
                for (int i = 0; i < squad.Characters.Length; i++)
                {
                    if (squad.Characters[i] != null)
                    {
                        _characters.Add(squad.Characters[i]);
                    }
                }
            }
            RefreshCharacters();
        }

        /// <summary>
        /// A warehouse was plundered: what it held is added to the plunder shown.
        /// </summary>
        public void OnWarehousePlundered(RoomView room)
        {
            if (room == null || _plunderedRooms.Contains(room.Model.Id))
            {
                return;
            }
            _plunderedRooms.Add(room.Model.Id);
            PlunderedResources += _battleController.GetWarehouseMaterialAmount(room.Model.Id);
            RefreshPlunder();
        }

        protected override void InitializeMenu()
        {
            _battleController.OnCharacterDied -= OnCharacterDied;
            _battleController.OnCharacterDied += OnCharacterDied;
            _battleController.OnBattleFinished -= OnBattleFinished;
            _battleController.OnBattleFinished += OnBattleFinished;
        }

        protected override void ShowMenu()
        {
            RefreshCharacters();
            RefreshPlunder();
            resultLabel.gameObject.SetActive(_battleController.IsFinished);
        }

        protected override void HideMenu()
        {
        }

        protected override void CleanMenu()
        {
            _battleController.OnCharacterDied -= OnCharacterDied;
            _battleController.OnBattleFinished -= OnBattleFinished;
        }

        private void OnCharacterDied(string id)
        {
            RefreshCharacters();
        }

        private void OnBattleFinished(bool victory)
        {
            resultLabel.text = LocalizationSystem.Localize(victory ? "UI_BATTLE_VICTORY" : "UI_BATTLE_DEFEAT", LocalizationSystem.ECategory.UI);
            resultLabel.gameObject.SetActive(true);
        }

        private void RefreshCharacters()
        {
            int alive = 0;
            for (int i = 0; i < _characters.Count; i++)
            {
                if (!_characters[i].IsDead && !_battleController.HasCharacterDied(_characters[i].Id))
                {
                    alive++;
                }
            }
            charactersLabel.text = alive + "/" + _characters.Count;
        }

        private void RefreshPlunder()
        {
            plunderLabel.text = PlunderedResources.ToString();
        }
    }
}
