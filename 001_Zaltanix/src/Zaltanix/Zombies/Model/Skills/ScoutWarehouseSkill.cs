/*
 * Reveals whether the room at GridTargetingX/GridTargetingY is a real or a fake warehouse. The
 * skill never waits for a target and its sight hook is empty, so all work happens in
 * CreateActions. That method validates the filter, the room and its type, then builds a sequence
 * that scouts the room view, shows a localized notification and reports execution. Each validation
 * failure logs and returns the new sequence with no actions added, not null.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Model.Skills
{
    public class ScoutWarehouseSkill : Skill
    {
        /// <summary>
        /// Not waiting for a target, since OnSightLogic does nothing for this skill.
        /// </summary>
        public ScoutWarehouseSkill(SkillStaticModel template) : base(template)
        {
            targets = new List<ITargeteable>();
            IsSkillWaitingForTarget = false;
        }

        public override void OnSightLogic()
        {
            
        }

        protected override SkillActionsSequence CreateActions(Action<bool> onExecutionSuccess)
        {
            SkillActionsSequence sequence = new SkillActionsSequence(Owner);

            string targetRoomId;
            // Only the Warehouse filter maps to a room id; any other filter yields an empty id and
            // stops below.
            switch (TargetFilter)
            {
                case ETargetFilter.Warehouse:
                    targetRoomId = "warehouse";
                    break;
                default:
                    targetRoomId = string.Empty;
                    break;
            }

            if (string.IsNullOrEmpty(targetRoomId))
            {
                Debug.LogError("Skill room targeting with an invalid room type! " + NameKey);
                return sequence;
            }
            
            Rooms.RoomModel targetRoomModel = OwnerView.BaseCampController.GetRoom(OwnerView.BaseCampController.View.Model, GridTargetingX, GridTargetingY);
            if (targetRoomModel == null)
            {
                Debug.LogError("Target room in X,Y coords doesn't exist! " + GridTargetingX + ", " + GridTargetingY);
                return sequence;
            }

            // When the template id differs from the expected one, a warehouse search still accepts
            // a room whose id is fakeWarehouse; any other type logs a warning and stops.
            if (!string.Equals(targetRoomModel.Template.id, targetRoomId))
            {
                if(targetRoomId.Equals("warehouse") 
                   && !targetRoomModel.Template.id.Equals("fakeWarehouse")
                )
                {
                    Debug.LogWarning("Target room in X,Y coords isn't the right type! " + GridTargetingX + ", " + GridTargetingY
                        + ", type: " + targetRoomModel.Template.id + ", expected " + TargetFilter);
                    return sequence;
                }
            }

            // The view is looked up by the model's Id, since scouting acts on the view.
            RoomView roomView = OwnerView.BaseCampController.GetRoomInBaseById(targetRoomModel.Id);
            if (roomView == null)
            {
                Debug.LogError("Room view doesn't exist for room id " + targetRoomModel.Id);
                return sequence;
            }

            // True only for an exact warehouse id, so a fake warehouse selects the other localized
            // message key.
            bool isRealWarehouse = string.Equals(targetRoomModel.Template.id, targetRoomId);
                
            string headLocKey = "SK_SCOUT_ROOM";
            string title =  Utils.Localization.LocalizationSystem.Localize(headLocKey, Utils.Localization.LocalizationSystem.ECategory.Skills);
			
            string detailLocKey = isRealWarehouse ? "SK_SCOUT_ROOM_DISCOVER_REAL" : "SK_SCOUT_ROOM_DISCOVER_FAKE";
            string message = Utils.Localization.LocalizationSystem.Localize(detailLocKey, Utils.Localization.LocalizationSystem.ECategory.Skills);

            Debug.Log(OwnerView.name+": Executing skill "+this+" on "+targetRoomModel.Id);


            // Execution is reported last, after the scout step and the notification step.
            sequence.
                    ScoutRoom(roomView)
                .UiMessage("Notification-Zombies-Success",3.5f,title,message)
                .SetAsExecuted(onExecutionSuccess);

            return sequence;
        }
    }
}
