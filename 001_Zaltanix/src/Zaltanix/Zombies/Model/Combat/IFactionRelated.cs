namespace Zaltanix.Zombies.Model.Combat
{
    /// <summary>
    /// Something that fights on a side; a null Faction is on no side.
    /// </summary>
    public interface IFactionRelated
    {
        Faction Faction { get; }
    }
}
