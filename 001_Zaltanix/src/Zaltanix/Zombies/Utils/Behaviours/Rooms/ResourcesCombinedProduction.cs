namespace Zaltanix.Zombies.Utils.Behaviours.Rooms
{
    /// <summary>
    /// The production visuals of a room that makes more than one resource (the orchard).
    /// </summary>
    public class ResourcesCombinedProduction : ResourcesProduction
    {
    }
}
