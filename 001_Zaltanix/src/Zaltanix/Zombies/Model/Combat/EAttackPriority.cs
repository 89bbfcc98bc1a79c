namespace Zaltanix.Zombies.Model.Combat
{
    /// <summary>
    /// What a unit does first when it sees an enemy: attack it, use its skill, or keep moving.
    /// </summary>
    public enum EAttackPriority
    {
        ATTACK,
        SKILL,
        MOVE
    }
}
