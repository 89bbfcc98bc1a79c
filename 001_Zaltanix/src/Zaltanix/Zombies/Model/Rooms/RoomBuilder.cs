using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// A room being placed on the grid by the player, shown by the room builder's view.
    /// </summary>
    public class RoomBuilder : IModel
    {
        public RoomModel room;

        public RoomBuilder(RoomModel room)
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
