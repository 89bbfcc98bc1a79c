using zaltanix.coreserver.controllers;
using zaltanix.kernel;
using Zaltanix.Kernel;
using Zenject;

namespace zaltanix.buildings
{
    /// <summary>
    /// Keeps the buildings controller's clock on the server time, every frame, finishing the builds
    /// whose time is up, and starts the buildings system on each login.
    /// </summary>
    public class BuildingsEventsDispatcher : IInitializable, ITickable
    {
        [Inject]
        private BuildingsController _buildings;
        [Inject]
        private ServerTimeController _serverTime;
        [Inject]
        private BuildingSystem _buildingSystem;
        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;

        public void Initialize()
        {
            _messageBus.SubscribeToGlobalBus<LoginOkEvent>(loginOk => _buildingSystem.Init());
            Tick();
        }

        public void Tick()
        {
            _buildings.UpdateTime(_serverTime.GetServerTimestamp());
            foreach (var id in _buildings.GetIds())
            {
                _buildings.FinishBuild(id);
            }
        }
    }
}
