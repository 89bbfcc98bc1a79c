using zaltanix.core.model.character;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Skills.Values;

namespace Zaltanix.Zombies.Model.Characters
{
    /// <summary>
    /// A character the player owns: its template from the catalog and its saved state. The
    /// per-level template arrays are read at the current Level.
    /// </summary>
    public class Character : IModel, IAttributeRelated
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
