using zaltanix.core.model.character;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Skills;
using Zenject;

namespace zaltanix.core.game
{
    /// <summary>
    /// Resolves a fresh Character from the container and initializes it; a character whose
    /// template has a skill in the catalog gets its own.
    /// </summary>
    public class CharacterFactory : ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>
    {
        [Inject] DiContainer _container;
        [Inject] Zaltanix.Game.GameStaticModel _staticModel;

        public Character Create(CharacterStaticModel template, CharacterDynamicModel data)
        {
            var character = _container.Resolve<Character>();
            character.Init(template, data);
            SkillStaticModel skill = _staticModel.GetSkill(data.templateId);
            if (skill != null) character.Skill = new Skill(skill);
            return character;
        }
    }
}
