using zaltanix.core.game;
using zaltanix.core.model.character;
using zaltanix.corebase;
using zaltanix.kernel;
using Zaltanix.Game;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Characters;
using Zenject;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The characters the local player owns, built from the player's state on each login.
    /// </summary>
    public class CharacterWarehouse : DataWarehouse<Character>
    {
        [Inject]
        private ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> _factory;
        [Inject]
        private GameStaticModel _staticModel;
        [Inject(Id = "localplayer")]
        private GameDynamicModel _dynamicModel;

        [Inject]
        private void OnInject(IMessageBusGlobalSubscriber messageBus)
        {
            Rebuild(null);
            messageBus.SubscribeToGlobalBus<LoginOkEvent>(Rebuild);
        }

        private void Rebuild(IMessageBusEvent loginOk)
        {
            Clear();
            foreach (string id in _dynamicModel.Characters)
            {
                CharacterDynamicModel data = _dynamicModel.GetCharacter(id);
                Register(id, _factory.Create(_staticModel.GetCharacter(data.templateId), data));
            }
        }

        protected override bool ResolveReferences(Character model)
        {
            return model.Template != null;
        }
    }
}
