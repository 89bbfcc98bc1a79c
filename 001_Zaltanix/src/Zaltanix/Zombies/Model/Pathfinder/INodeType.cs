namespace Zaltanix.Zombies.Model.Pathfinder
{
    /// <summary>
    /// What a node of the pathfinder's grid stands on. Max counts the kinds and also marks "no
    /// node seen yet".
    /// </summary>
    public enum INodeType
    {
        Empty,
        Room,
        Stairs,
        Outside,
        Max
    }
}
