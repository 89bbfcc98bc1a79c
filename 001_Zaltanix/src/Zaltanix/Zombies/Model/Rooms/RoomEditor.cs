using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// A room whose improvements the player is rearranging, shown by the room editor's view.
    /// </summary>
    public class RoomEditor : IModel
    {
        public RoomModel room;

        public RoomEditor(RoomModel room)
        {
            this.room = room;
        }

        public string Id
        {
            get { return room.Id; }
            set { room.Id = value; }
        }
    }
}
