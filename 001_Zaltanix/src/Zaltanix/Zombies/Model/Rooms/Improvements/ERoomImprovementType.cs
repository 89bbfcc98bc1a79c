namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /// <summary>
    /// The kind of an improvement: a trap or weapon that attacks intruders, the walls that make
    /// the room's doors hard, or a crate that holds (or fakes) the room's materials.
    /// </summary>
    public enum ERoomImprovementType
    {
        Trap,
        Walls,
        Crate
    }
}
