namespace Zaltanix.Zombies.Model.Combat
{
    /// <summary>
    /// An amount of damage a unit deals, and how it reaches its target.
    /// </summary>
    public class Damage
    {
        public enum EAttackType
        {
            MELEE,
            RANGED
        }

        public Damage(float amount, EAttackType type)
        {
            Amount = amount;
            Type = type;
        }

        public float Amount { get; private set; }
        public EAttackType Type { get; private set; }
    }
}
