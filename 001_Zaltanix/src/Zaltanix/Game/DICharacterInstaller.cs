/*
 * Registers the character types with the Zenject container: the warehouse and CharacterSystem are
 * shared single instances, while Character and the factory binding have no scope, so each request
 * builds a new one.
 */
using zaltanix.core.game;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Warehouses;
using Zenject;

namespace zaltanix.game
{
    public class DICharacterInstaller : MonoInstaller<DICharacterInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<Character>();
            Container.Bind<ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>>().To<CharacterFactory>();
            Container.Bind<IWarehouse<Character>>().To<CharacterWarehouse>().AsSingle();
            Container.Bind<CharacterSystem>().AsSingle();
        }
    }
}
