using zaltanix.core.model.character;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Skills.Values;

namespace Zaltanix.Zombies.Model.Characters
{
    /// <summary>
    /// A character the player owns: its template from the catalog and its saved state. The
    /// per-level template arrays are read at the current Level.
    /// </summary>
    public class Character : IModel, IAttributeRelated, IFactionRelated
    {
        /// <summary>
        /// A character's rarity; its name keys the rarity's text (CH_RARITY_) and colour.
        /// </summary>
        public enum ERarity { Common, Rare, Epic, Legendary }

        public CharacterStaticModel Template { get; private set; }
        public CharacterDynamicModel Data { get; private set; }

        public void Init(CharacterStaticModel template, CharacterDynamicModel data)
        {
            Template = template;
            Data = data;
        }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public string TemplateId
        {
            get { return Data.templateId; }
        }

        public int Level
        {
            get { return Data.level; }
            set { Data.level = value; }
        }

        /// <summary>
        /// The item whose fragments level the character up.
        /// </summary>
        public string LevelUpItem
        {
            get { return Template.EvolutionItems[0]; }
        }

        /// <summary>
        /// Fragments needed to reach the next level.
        /// </summary>
        public int FragmentsRequired
        {
            get { return Template.EvolutionQuantity[Level + 1]; }
        }

        public bool IsDead { get; set; }

        public int HealthPointCapacity
        {
            get { return Template.HP[Level]; }
        }

        public float HealthPoints
        {
            get { return Data.current_health.Value; }
            set { Data.current_health.Value = value; }
        }

        public CharacterStaticModel.ERole Role
        {
            get { return Template.Role; }
        }

        /// <summary>
        /// The side the character fights on; DeployState sets it when the character is deployed.
        /// </summary>
        public Faction Faction { get; set; }

        /// <summary>
        /// The room the character is assigned to, set by the room; null when it has none.
        /// </summary>
        public RoomModel AssignedRoom { get; set; }

        private Skill _skill;

        /// <summary>
        /// The character's skill, or null. Setting it ties the skill's values to this character's
        /// attributes.
        /// </summary>
        public Skill Skill
        {
            get { return _skill; }
            set
            {
                _skill = value;
                if (_skill != null)
                {
                    _skill.AssociateTo(this);
                }
            }
        }

        /// <summary>
        /// The id of the weapon the character carries ("none" for none); its views come from the
        /// pool "id_normal".
        /// </summary>
        public string WeaponType
        {
            get { return Template.Weapon; }
        }

        public float RangeOfSight
        {
            get { return GetRangeOfSight(Level); }
        }

        public Damage.EAttackType AttackType
        {
            get { return GetAttackType(Level); }
        }

        /// <summary>
        /// Seconds between two attacks at the given level: the inverse of the attack speed (attacks
        /// per second). A character with no attack speed never attacks again.
        /// </summary>
        public float GetAttackDuration(int level)
        {
            float speed = Template.AttackSpeed[level];
            return speed > 0 ? 1f / speed : float.PositiveInfinity;
        }

        public float GetRangeOfAttack(int level)
        {
            return AtLevel(Template.AttackRange, level);
        }

        public float GetRangeOfSight(int level)
        {
            return AtLevel(Template.SightRange, level);
        }

        public Damage GetDamage(int level)
        {
            return new Damage(Template.Damage[level], GetAttackType(level));
        }

        /// <summary>
        /// The catalog names the damage type ("melee", "ranged"); an unknown name is melee.
        /// </summary>
        private Damage.EAttackType GetAttackType(int level)
        {
            return AtLevel(Template.DamageType, level).ToEnum(Damage.EAttackType.MELEE);
        }

        /// <summary>
        /// A per-level value; a list shorter than the level gives its last entry, so one entry
        /// serves every level.
        /// </summary>
        private static T AtLevel<T>(T[] values, int level)
        {
            return values[level < values.Length ? level : values.Length - 1];
        }

        public float GetAttribute(string name)
        {
            switch (name)
            {
                case "strength":
                    return Template.Damage[Level];
                case "health":
                    return Template.HP[Level];
                case "attack_speed":
                    return Template.AttackSpeed[Level];
            }
            // The catalog has no other attribute, e.g. no movement speed.
            return 0;
        }
    }
}
