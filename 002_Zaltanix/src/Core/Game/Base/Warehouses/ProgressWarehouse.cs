using Zenject;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.corebase;
using zaltanix.kernel;
using Zaltanix.Core.Game.Base.Model.Progress;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    /// <summary>
    /// The player's progresses by id, built from the player's state on each login.
    /// </summary>
    public class ProgressWarehouse : DataWarehouse<Progress>
    {
        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;

        [Inject]
        private void OnInject(IMessageBusGlobalSubscriber messageBus)
        {
            Rebuild(null);
            messageBus.SubscribeToGlobalBus<LoginOkEvent>(Rebuild);
        }

        private void Rebuild(IMessageBusEvent loginOk)
        {
            Clear();
            foreach (string id in _gameDynamicModel.Progress)
            {
                Register(id, new Progress(_gameDynamicModel.GetProgressByTemplateId(id)));
            }
        }

        protected override bool ResolveReferences(Progress model)
        {
            return model.Data != null;
        }
    }
}
