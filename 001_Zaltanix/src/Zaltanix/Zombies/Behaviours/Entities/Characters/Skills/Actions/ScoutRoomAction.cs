/*
 * Reveals a room the owner's skill targets by lifting its fog of war. OnStart maps the skill's
 * target filter to a room template, finds the room at the target grid cell and its view, and
 * checks the room's type. It then fills the shared UI title and description with localized text.
 * OnUpdate clears the fog and succeeds, or fails when OnStart found no usable room view.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Skills.Actions
{
    public class ScoutRoomAction : Action
    {
        public SharedAIEntityController OwnerEntity;
        public SharedString UiTitle;
        public SharedString UiDescription;

        private Skill _ownerSkill;
        private CharacterView _ownerView;
        private RoomView _roomView;

        public override void OnStart()
        {
            _ownerSkill = OwnerEntity.Value.Skill;
            _ownerView = OwnerEntity.Value.CharView;
            _roomView = null;

            string roomRefId;
            // Only the Warehouse filter maps to a room template; any other filter logs an error
            // and leaves _roomView null.
            switch (_ownerSkill.TargetFilter)
            {
                case Skill.ETargetFilter.Warehouse: roomRefId = "warehouse"; break;
                default: roomRefId = string.Empty; break;
            }

            if (string.IsNullOrEmpty(roomRefId))
            {
                Debug.LogError("Skill room targeting with an invalid room type! " + _ownerSkill.NameKey);
                return;
            }

            RoomModel roomModel = _ownerView.BaseCampController.GetRoom(_ownerView.BaseCampController.View.Model, _ownerSkill.GridTargetingX, _ownerSkill.GridTargetingY);
            if (roomModel == null)
            {
                Debug.LogError("Target room in X,Y coords doesn't exist! " + _ownerSkill.GridTargetingX + ", " + _ownerSkill.GridTargetingY);
                return;
            }

            // With a warehouse filter, rooms whose template is either the warehouse or the fake
            // warehouse pass; any other room type is rejected with a warning.
            if (string.Equals(roomModel.Template.id, roomRefId) == false 
                && roomRefId.Equals("warehouse") 
                && roomModel.Template.id.Equals("fakeWarehouse") == false)
            {
                Debug.LogWarning("Target room in X,Y coords isn't the right type! " + _ownerSkill.GridTargetingX + ", " + _ownerSkill.GridTargetingY + ", type: " + roomModel.Template.id + ", expected " + _ownerSkill.TargetFilter.ToString());
                return;
            }

            _roomView = _ownerView.BaseCampController.GetRoomInBaseById(roomModel.Id);
            if (_roomView == null)
            {
                Debug.LogError("Room view doesn't exist for room id " + roomModel.Id);
                return;
            }
            // The description tells the player whether the scouted room is the real warehouse or
            // the fake one.
            bool isRealRoom = string.Equals(roomModel.Template.id, roomRefId);
            UiTitle.Value = LocalizationSystem.Localize("SK_SCOUT_ROOM", LocalizationSystem.ECategory.Skills);
            string descriptionKey = isRealRoom ? "SK_SCOUT_ROOM_DISCOVER_REAL" : "SK_SCOUT_ROOM_DISCOVER_FAKE";
            UiDescription.Value = LocalizationSystem.Localize(descriptionKey, LocalizationSystem.ECategory.Skills);
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            if (_roomView == null) return TaskStatus.Failure;
            // Fog is disabled only if still enabled, so scouting an already revealed room still
            // succeeds.
            if (_roomView.IsFogOfWarEnabled)
            {
                _roomView.DisableFogOfWar();
            }
            return TaskStatus.Success;
        }
    }
}
