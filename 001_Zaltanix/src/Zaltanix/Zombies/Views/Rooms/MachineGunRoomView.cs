/*
 * Shows the room only when its model is a MachineGunRoom; for any other model Show returns without
 * calling the base.
 */
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms
{
    public class MachineGunRoomView : RoomView
    {
        protected override void Show(RoomModel model) {
            if(!(model is MachineGunRoom)) {
                return;
            }
            base.Show(model);
        }
    }
}
