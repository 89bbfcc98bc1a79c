namespace Zaltanix.Zombies.Model.Combat
{
    /// <summary>
    /// A side in a fight. Units and rooms of the same Faction object are friends.
    /// </summary>
    public class Faction
    {
        public string Id;
    }
}
