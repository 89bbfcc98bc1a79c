using Zaltanix.Zombies.Model.Combat;

namespace Zaltanix.Zombies.Systems
{
    /// <summary>
    /// Tells how two sides stand: friends share a faction, enemies both have one and differ, and
    /// anything on no side is neutral to all.
    /// </summary>
    public class FactionsSystem
    {
        public bool IsFriend(IFactionRelated one, IFactionRelated other)
        {
            return !IsNeutral(one, other) && one.Faction == other.Faction;
        }

        public bool IsNeutral(IFactionRelated one, IFactionRelated other)
        {
            return one.Faction == null || other.Faction == null;
        }

        public bool IsEnemy(IFactionRelated one, IFactionRelated other)
        {
            return !IsNeutral(one, other) && one.Faction != other.Faction;
        }
    }
}
