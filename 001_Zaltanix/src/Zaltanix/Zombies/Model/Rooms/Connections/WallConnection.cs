namespace Zaltanix.Zombies.Model.Rooms.Connections
{
    /// <summary>
    /// A connection of the wall kind.
    /// </summary>
    public class WallConnection : Connection
    {
    }
}
