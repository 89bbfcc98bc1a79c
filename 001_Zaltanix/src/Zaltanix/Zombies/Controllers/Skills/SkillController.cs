using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Skills
{
    /// <summary>
    /// The scene's skills controller, injected into the character views. The skills themselves run
    /// as behaviour trees on each unit's AIEntityController. A skill chosen on the battle's HUD
    /// waits for a tap on a room; its unit then starts it on the room's cell, the room stays
    /// highlighted until the skill hides its feedback, and the skill's cooldown image drains.
    /// </summary>
    public class SkillController : MonoBehaviour
    {
        [Inject] private BaseCampController _baseCampController;
        [Inject] private RoomController _roomController;

        private Skill _selectedSkill;
        private CooldownImage _selectedCooldown;

        public void SelectSkill(Skill skill, CooldownImage cooldown)
        {
            _selectedSkill = skill;
            _selectedCooldown = cooldown;
        }

        /// <summary>
        /// False when no skill waits or the tapped cell holds no room.
        /// </summary>
        public bool StartSelectedSkill(Vector2 cell)
        {
            if (_selectedSkill == null)
            {
                return false;
            }

            RoomModel room = _baseCampController.GetRoom(_baseCampController.View.Model, cell);
            if (room == null)
            {
                return false;
            }

            Skill skill = _selectedSkill;
            _selectedSkill = null;
            RoomView roomView = _roomController.FindView(room);
            roomView.ToggleHighlight(true);
            skill.OnSkillHideFeedback = () => roomView.ToggleHighlight(false);
            skill.GridTargetingX = room.X;
            skill.GridTargetingY = room.Y;
            skill.OwnerView.AiController.StartSkill(room.X, room.Y, true);
            _selectedCooldown.StartCooldown(skill.Template.cooldown);
            return true;
        }
    }
}
