namespace Zaltanix.Zombies.Model.Rooms.Connections
{
    /// <summary>
    /// A connection of the open kind.
    /// </summary>
    public class OpenConnection : Connection
    {
    }
}
