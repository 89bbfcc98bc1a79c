namespace Zaltanix.Zombies.Model.Obstacles
{
    /// <summary>
    /// The kinds of obstacle that stand in a unit's way; an obstacle's Type is the name of one.
    /// </summary>
    public enum EObstacleType
    {
        Door
    }
}
