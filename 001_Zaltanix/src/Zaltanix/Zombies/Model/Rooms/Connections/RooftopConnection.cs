namespace Zaltanix.Zombies.Model.Rooms.Connections
{
    /// <summary>
    /// A connection of the rooftop kind.
    /// </summary>
    public class RooftopConnection : Connection
    {
    }
}
