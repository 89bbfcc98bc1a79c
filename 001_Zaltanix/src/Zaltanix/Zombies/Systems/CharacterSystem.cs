/*
 * Levels up a character on the client and then reports it to the server. LevelUp looks the
 * character up in the warehouse and removes the required amount of its level-up item from the
 * local player's inventory. It raises the level and only then sends a CallLevelUp stamped with
 * server time. Success runs the caller's callback; failure goes to OnSyncError, which publishes a
 * SyncErrorEvent only when the configuration enables restart on sync error.
 */
using Zaltanix.Zombies.Calls.CharacterService.Calls;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Kernel;
using Zaltanix.Zombies.Model.Characters;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using Zaltanix.Game;
using Zaltanix.Messaging;
using System;
using Zenject;
using zaltanix.corebase;

namespace Zaltanix.Zombies.Systems
{
    public class CharacterSystem
    {
        [Inject] DiContainer _zenject;
        
        [Inject] IMessageBusGlobalSubscriber _messageBus;
        [Inject] ServerTimeController _serverTimeController;

        [Inject] IWarehouse<Character> _charactersWarehouse;
        [Inject (Id = "localplayer")] GameDynamicModel _gameDynamicModel;
        [Inject] GameStaticModel _gameStaticModel;

        public CharacterSystem()
        {
        }

        public void LevelUp(string characterId, Action onSuccess)
        {
            var character = _charactersWarehouse.Find(characterId);
            _gameDynamicModel.RemoveItemQuantity(character.LevelUpItem, character.FragmentsRequired);
            character.Level++;

            var call = _zenject.Resolve<CallLevelUp>();

            call.Id = characterId;
            // The request carries the server's clock rather than the device's.
            call.Time = _serverTimeController.GetServerTimestamp();

            call.Call( (callObject) => {

                onSuccess();

            }, (callObject) => {
                OnSyncError();
            });
        }

        private void OnSyncError() {

            var config = _gameStaticModel.GetConfiguration();

            if (config.restart_on_sync_error) {
                _messageBus.Notify<SyncErrorEvent>(default(SyncErrorEvent));
            }
        }

    }
}
