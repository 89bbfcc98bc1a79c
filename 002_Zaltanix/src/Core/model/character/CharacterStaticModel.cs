/*
 * Holds one character's fixed definition, filled from JSON by Newtonsoft.Json through the
 * [JsonProperty] attributes, including on private and internal fields. Per-level and evolution
 * data are arrays kept in non-public fields. Each array getter returns a shallow Clone(), so a
 * caller can change its copy without changing the shared definition. Role and Weapon turn missing
 * or unexpected JSON values into defaults instead of passing them through.
 */
using zaltanix.corebase;
using Newtonsoft.Json;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace zaltanix.core.model.character
{
    public class CharacterStaticModel
    {
        /// <summary>
        /// What a character does in a base camp: fighters defend and attack, zombies attack with
        /// their skill, workers only work.
        /// </summary>
        public enum ERole
        {
            Fighter,
            Zombie,
            Worker
        }

        [JsonProperty]
        public readonly string id;
        
        [JsonProperty]
        public readonly string name;
        
        [JsonProperty]
        public readonly string description;
        
        [JsonProperty]
        public readonly string game_tip;
        
        [JsonProperty]
        public readonly string view;
        
        [JsonProperty]
        public readonly int rarity;
        
        [JsonProperty]
        public readonly int max_level;
        
        /// <summary>
        /// The getter below calls Clone() with no null check, so this field must be present in the
        /// JSON; if it is absent, reading EvolutionItems throws NullReferenceException.
        /// </summary>
        [JsonProperty]
        private string[] evolution_items;
        public string[] EvolutionItems
        {
            get { return (string[])evolution_items.Clone(); }
        }
        
        [JsonProperty]
        internal int[] evolution_quantity;
        public int[] EvolutionQuantity
        {
            get { return (int[])evolution_quantity.Clone(); }
        }
        
        /// <summary>
        /// This is the only array here whose getter handles a missing field.
        /// </summary>
        [JsonProperty]
        internal string[] evolution_resources;
        public string[] EvolutionResources
        {
            // When the JSON leaves this field out, the getter returns a new array of 10 null
            // entries rather than null, so callers can index it without a null check.
            get { return evolution_resources != null ? (string[])evolution_resources.Clone() : new string[10]; }
        }
        
        [JsonProperty]
        internal int[] evolution_amounts;
        public int[] EvolutionAmount
        {
            get { return (int[])evolution_amounts.Clone(); }
        }
        
        [JsonProperty]
        public readonly string evolution_target;
        
        /// <summary>
        /// Like most arrays here, the getter clones without a null check, so the field must be
        /// present in the JSON before ExperienceRequired is read.
        /// </summary>
        [JsonProperty]
        private int[] experience_required;
        public int[] ExperienceRequired
        {
            get { return (int[])experience_required.Clone(); }
        }
        
        [JsonProperty] 
        public readonly string exp_curve;
        
        [JsonProperty]
        private int[] hp;
        public int[] HP
        {
            get { return (int[])hp.Clone(); }
        }
        
        [JsonProperty]
        public readonly string hp_curve;
        
        [JsonProperty]
        private string[] damage_type;
        public string[] DamageType
        {
            get { return (string[])damage_type.Clone(); }
        }
        
        [JsonProperty]
        private float[] attack_speed;
        public float[] AttackSpeed
        {
            get { return (float[])attack_speed.Clone(); }
        }
        
        [JsonProperty]
        private int[] damage;
        public int[] Damage
        {
            get { return (int[])damage.Clone();  }
        }

        /// <summary>
        /// Kept as the raw JSON string and converted on every read, so a misspelled role in the
        /// data is not rejected at load time.
        /// </summary>
        [JsonProperty]
        private string role;
        /// <summary>
        /// A missing or unknown role reads as Fighter.
        /// </summary>
        public ERole Role
        {
            get { return role.ToEnum(ERole.Fighter); }
        }

        [JsonProperty]
        private string weapon;
        /// <summary>
        /// The id of the weapon the character carries; "none" when it carries none.
        /// </summary>
        public string Weapon
        {
            get { return string.IsNullOrEmpty(weapon) ? "none" : weapon; }
        }

        [JsonProperty]
        private float[] attack_range;
        /// <summary>
        /// Per level, like the other per-level arrays: how far the character hits.
        /// </summary>
        public float[] AttackRange
        {
            get { return (float[])attack_range.Clone(); }
        }

        [JsonProperty]
        private float[] sight_range;
        /// <summary>
        /// Per level: how far the character sees its enemies.
        /// </summary>
        public float[] SightRange
        {
            get { return (float[])sight_range.Clone(); }
        }
    }
}
