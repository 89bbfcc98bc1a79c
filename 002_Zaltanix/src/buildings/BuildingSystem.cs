using UniRx;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.resources;
using Zaltanix.Game;
using Zenject;

namespace zaltanix.buildings
{
    /// <summary>
    /// Joins the shared buildings controller to the game: the catalog's building and resource
    /// templates, the player's resources as its warehouse, and the server clock.
    /// </summary>
    public class BuildingSystem
    {
        [Inject]
        private BuildingsController _buildings;
        [Inject]
        private GameStaticModel _gameStaticModel;
        [Inject]
        private ServerTimeController _serverTime;
        [Inject(Id = "localplayer")]
        private UserModel _player;
        [Inject(Id = "localplayer")]
        private GameDynamicModel _playerState;

        /// <summary>
        /// Call when login has filled the catalog and the player's state: the controller gets the
        /// player's buildings, and their headquarters as the main building. The warehouse follows the player's resource balances from then on.
        /// </summary>
        public void Init()
        {
            var warehouse = new ResourcesWarehouse();
            warehouse.Init(_gameStaticModel.GetSerializedResourceData());
            foreach (var pair in _player.resources)
            {
                var id = pair.Key;
                pair.Value.Subscribe(amount => warehouse.Set(id, amount));
            }

            _buildings.Init(_gameStaticModel.GetSerializedBuildingData());
            _buildings.UpdateTime(_serverTime.GetServerTimestamp());
            _buildings.resources = warehouse;
            // The player's main building is their headquarters, named after them as the game names
            // the headquarters room ("headquarters-<user id>").
            _buildings.main_building_id = "headquarters-" + _player.id_user;
            foreach (var id in _playerState.Buildings)
            {
                _buildings.SetData(id, _playerState.GetBuilding(id));
            }
        }

        /// <summary>
        /// The premium price of an amount of a resource.
        /// </summary>
        public int GetPremiumForResource(string resourceName, int amount)
        {
            return _buildings.resources.CalculateConversionToPremium(resourceName, amount);
        }
    }
}
