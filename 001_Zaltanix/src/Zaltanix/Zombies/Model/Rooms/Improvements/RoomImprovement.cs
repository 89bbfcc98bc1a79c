using System;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Combat;

namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /**
	 * Model de uma melhoria na sala: o template junto com os dados salvos
	 */
    public class RoomImprovement : IModel, IFactionRelated
    {
        /// <summary>
        /// Where an improvement faces; None for one that does not turn (a crate).
        /// </summary>
        public enum EOrientation
        {
            None,
            Left,
            Right
        }

        /// <summary>
        /// The row of the room an improvement stands in: the floor or the ceiling.
        /// </summary>
        public enum EPosition
        {
            Ground,
            Ceiling
        }

        public RoomImprovementStaticModel Template { get; private set; }
        public RoomImprovementDynamicModel Data { get; private set; }
        public Faction Faction { get; set; }

        /// <summary>
        /// Health left in a battle; a view sets it full when it shows the improvement.
        /// </summary>
        public float HealthPoints { get; set; }

        public RoomImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data)
        {
            Template = template;
            Data = data;
        }

        /// <summary>
        /// The model of the template's kind: the weapons and traps have their own classes.
        /// </summary>
        public static RoomImprovement Create(RoomImprovementStaticModel template, RoomImprovementDynamicModel data)
        {
            switch (template.id)
            {
                case "cannon":
                    return new CannonImprovement(template, data);
                case "machinegun":
                    return new MachinegunImprovement(template, data);
                case "grenade_launcher":
                    return new GrenadeLauncherImprovement(template, data);
            }
            if (TypeOf(template) == ERoomImprovementType.Trap)
            {
                return new TrapImprovement(template, data);
            }
            return new RoomImprovement(template, data);
        }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public string TemplateId { get { return Template.id; } }

        public int Level { get { return Data.level; } }

        public string RoomId { get { return Data.roomId; } }

        public int Index
        {
            get { return Data.index; }
            set { Data.index = value; }
        }

        /// <summary>
        /// The cell in the room's grid, counted from its lower left cell.
        /// </summary>
        public int X
        {
            get { return Data.x; }
            set { Data.x = value; }
        }

        public int Y
        {
            get { return Data.y; }
            set { Data.y = value; }
        }

        public EOrientation Orientation
        {
            get { return Data.orientation; }
            set { Data.orientation = value; }
        }

        public EPosition Position
        {
            get
            {
                return string.Equals(Template.position, "ceiling", StringComparison.OrdinalIgnoreCase)
                    ? EPosition.Ceiling : EPosition.Ground;
            }
        }

        public ERoomImprovementType Type { get { return TypeOf(Template); } }

        /// <summary>
        /// Full health at the current level (the last entry of hp beyond it; 0 without hp).
        /// </summary>
        public int HealthPointsCapacity
        {
            get { return Template.hp == null || Template.hp.Length == 0 ? 0 : Template.hp[Math.Min(Level, Template.hp.Length - 1)]; }
        }

        public float GetAttackDuration(int level)
        {
            return AtLevel(Template.attack_duration, level);
        }

        public float GetRangeOfAttack(int level)
        {
            return AtLevel(Template.range_of_attack, level);
        }

        public float GetRangeOfSight(int level)
        {
            return AtLevel(Template.range_of_sight, level);
        }

        /// <summary>
        /// Improvements attack from where they stand: their damage is ranged.
        /// </summary>
        public Damage GetDamage(int level)
        {
            return new Damage(AtLevel(Template.damage, level), Damage.EAttackType.RANGED);
        }

        private static float AtLevel(float[] values, int level)
        {
            if (values == null || values.Length == 0)
            {
                return 0f;
            }
            return values[Math.Max(0, Math.Min(level, values.Length - 1))];
        }

        /// <summary>
        /// The template's type, or by its id when the catalog gives none: walls, crates, and
        /// otherwise a trap.
        /// </summary>
        private static ERoomImprovementType TypeOf(RoomImprovementStaticModel template)
        {
            ERoomImprovementType type;
            if (!string.IsNullOrEmpty(template.type) && Enum.TryParse(template.type, true, out type))
            {
                return type;
            }
            switch (template.id)
            {
                case "walls":
                    return ERoomImprovementType.Walls;
                case "materialCrate":
                case "fakeCrate":
                    return ERoomImprovementType.Crate;
                default:
                    return ERoomImprovementType.Trap;
            }
        }
    }
}
