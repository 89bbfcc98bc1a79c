using zaltanix.coreserver.controllers;
using Zenject;

namespace zaltanix.buildings
{
    /// <summary>
    /// Keeps the buildings controller's clock on the server time, every frame.
    /// </summary>
    public class BuildingsEventsDispatcher : IInitializable, ITickable
    {
        [Inject]
        private BuildingsController _buildings;
        [Inject]
        private ServerTimeController _serverTime;

        public void Initialize()
        {
            Tick();
        }

        public void Tick()
        {
            _buildings.UpdateTime(_serverTime.GetServerTimestamp());
        }
    }
}
