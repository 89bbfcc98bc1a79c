/*
 * Looks up the edited room's view through the room controller, moves this frame onto that view and
 * turns its highlight on; Clean turns the highlight off again before the base cleaning.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Rooms;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Rooms
{
    /// <summary>
    /// Frame around the room whose improvements are being edited; it follows the room's view and
    /// highlights it while shown.
    /// </summary>
    public class RoomEditorView : View<RoomEditor>
    {
        [Inject] protected RoomController _roomController;

        public RoomView EditedRoomView { get; private set; }

        protected override void Show(RoomEditor model)
        {
            EditedRoomView = _roomController.FindView(model.room);
            // With no view for the room, the frame stays where it was and nothing is highlighted;
            // EditedRoomView stays null, so Clean skips the unhighlight.
            if (EditedRoomView == null)
            {
                Debug.LogWarning("Could not find view for room " + model.room.Id + " while trying to show the room editor.");
                return;
            }
            transform.position = EditedRoomView.transform.position;
            EditedRoomView.ToggleHighlight(true);
        }

        public override void Clean()
        {
            if (EditedRoomView != null)
            {
                EditedRoomView.ToggleHighlight(false);
                EditedRoomView = null;
            }
            base.Clean();
        }
    }
}
