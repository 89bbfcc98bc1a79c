using zaltanix.core.model.character;
using Zaltanix.Zombies.Model.Characters;
using Zenject;

namespace zaltanix.core.game
{
    /// <summary>
    /// Resolves a fresh Character from the container and initializes it.
    /// </summary>
    public class CharacterFactory : ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>
    {
        [Inject] DiContainer _container;

        public Character Create(CharacterStaticModel template, CharacterDynamicModel data)
        {
            var character = _container.Resolve<Character>();
            character.Init(template, data);
            return character;
        }
    }
}
