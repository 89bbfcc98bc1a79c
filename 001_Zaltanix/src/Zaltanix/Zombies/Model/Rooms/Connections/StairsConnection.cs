namespace Zaltanix.Zombies.Model.Rooms.Connections
{
    /// <summary>
    /// A connection of the stairs kind.
    /// </summary>
    public class StairsConnection : Connection
    {
    }
}
