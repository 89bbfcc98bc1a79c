namespace Zaltanix.Zombies.Model.Rooms.Connections
{
    /// <summary>
    /// A connection of the door kind.
    /// </summary>
    public class DoorConnection : Connection
    {
    }
}
