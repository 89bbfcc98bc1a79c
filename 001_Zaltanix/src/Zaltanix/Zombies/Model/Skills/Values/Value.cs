/*
 * Holds one configured skill number and turns it into its final value. A Flat value returns its
 * factor unchanged; every other type multiplies the factor by one named attribute of the
 * associated source.
 */
namespace Zaltanix.Zombies.Model.Skills.Values
{
    public class Value
    {
        public enum EType
        {
            Flat,
            StrengthFactor,
            HealthFactor,
            AttackSpeedFactor,
            MovementSpeedFactor
        }

        public EType Type { get; private set; }
        public float Factor { get; private set; }
        public float FinalValue
        {
            get
            {
                switch (Type)
                {
                    case EType.Flat:
                        return Factor;
                    case EType.AttackSpeedFactor:
                        return Source.GetAttribute("attack_speed") * Factor;
                    case EType.HealthFactor:
                        // Example: a HealthFactor of 0.25 on a source with health 200 gives 50.
                        return Source.GetAttribute("health") * Factor;
                    case EType.MovementSpeedFactor:
                        return Source.GetAttribute("movement_speed") * Factor;
                    case EType.StrengthFactor:
                        return Source.GetAttribute("strength") * Factor;
                }
                // Reached only for a type outside the enum, and yields 0.
                return 0;
            }
        }

        public Value(EType type, float value)
        {
            Type = type;
            Factor = value;
        }

        public IAttributeRelated Source { get; private set; }

        /// <summary>
        /// Must run before FinalValue is read for any non-Flat type, because those types read
        /// attributes from Source.
        /// </summary>
        public void AssociateTo(IAttributeRelated source)
        {
            Source = source;
        }
    }
}
