using System.Collections.Generic;
using TMPro;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.UI.Menus.Plunder;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Views.Rooms;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The battle's HUD: the squad's characters still alive, the plunder bar (its PlunderMenu,
    /// filled with what each plundered warehouse held), a button for each skill of the squad and,
    /// once the battle ends, whether it was won.
    /// </summary>
    public class GameplayMenu : Menu
    {
        public TextMeshProUGUI charactersLabel;
        public TextMeshProUGUI resultLabel;
        public PlunderMenu plunderMenu;
        public List<CooldownImage> skillButtons = new List<CooldownImage>();

        [Inject] private BattleController _battleController;
        [Inject] private IWarehouse<Squad> _squadWarehouse;
        [Inject] private SkillController _skillController;

        private readonly List<Character> _characters = new List<Character>();
        private readonly List<Skill> _skills = new List<Skill>();
        private readonly List<string> _plunderedRooms = new List<string>();

        /// <summary>
        /// What the warehouses plundered in this battle held.
        /// </summary>
        public int PlunderedResources { get; private set; }

        /// <summary>
        /// Takes the characters of the deployed squad, whose lives the HUD counts, and shows a skill
        /// button for each of their skills.
        /// </summary>
        public void InitCharacters()
        {
            _characters.Clear();
            _skills.Clear();
            var squad = _squadWarehouse.Find(BattleController.SquadId);
            if (squad != null)
            {
                for (int i = 0; i < squad.Characters.Length; i++)
                {
                    if (squad.Characters[i] != null)
                    {
                        _characters.Add(squad.Characters[i]);
                        if (squad.Characters[i].Skill != null) _skills.Add(squad.Characters[i].Skill);
                    }
                }
            }
            for (int i = 0; i < skillButtons.Count; i++)
            {
                skillButtons[i].gameObject.SetActive(i < _skills.Count);
            }
            RefreshCharacters();
        }

        /// <summary>
        /// A skill button pressed: its skill waits for the room of the next tap.
        /// </summary>
        public void OnSkillButtonClicked(int index)
        {
            _skillController.SelectSkill(_skills[index], skillButtons[index]);
        }

        /// <summary>
        /// A warehouse was plundered: what it held flies from the room to the plunder bar. Each
        /// room counts once.
        /// </summary>
        public void OnWarehousePlundered(RoomView room)
        {
            if (room == null || _plunderedRooms.Contains(room.Model.Id))
            {
                return;
            }
            _plunderedRooms.Add(room.Model.Id);
            int amount = _battleController.GetWarehouseMaterialAmount(room.Model.Id);
            PlunderedResources += amount;
            plunderMenu.LastPlunderedRoom = room;
            plunderMenu.Plunder(amount);
        }

        protected override void InitializeMenu()
        {
            _battleController.OnCharacterDied -= OnCharacterDied;
            _battleController.OnCharacterDied += OnCharacterDied;
            _battleController.OnBattleFinished -= OnBattleFinished;
            _battleController.OnBattleFinished += OnBattleFinished;
            plunderMenu.AvailableToPlunderAmount = _battleController.TotalPlunderable - PlunderedResources;
            plunderMenu.Initialize();
        }

        protected override void ShowMenu()
        {
            RefreshCharacters();
            resultLabel.gameObject.SetActive(_battleController.IsFinished);
            plunderMenu.Show(false);
        }

        protected override void HideMenu()
        {
            plunderMenu.Hide(false);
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
    }
}
