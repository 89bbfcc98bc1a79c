/*
 * Builds a rival's camp in its own scope, without touching the player's: a fresh buildings
 * controller and two rival warehouses, for buildings and characters, are bound in a child
 * container of the injected one. The steps run in order. Buildings are made and registered.
 * Characters are created, given the faction and added to the camp. Rooms are instantiated through
 * the child container, after both warehouses are bound, and take the faction. Last, each
 * improvement is set into its room's slot.
 */
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.game;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Warehouses;
using Zenject;

namespace Zaltanix.Zombies.Systems
{
    /// <summary>
    /// Builds another side's base camp (an arena rival, a level's camp) from its state: its
    /// buildings and characters are kept apart from the player's, its rooms hold their improvements
    /// and characters, and rooms and characters take the given faction.
    /// </summary>
    public class RivalCampSystem
    {
        /// <summary>
        /// Parent of the per-camp child container, so bindings made for one rival stay out of this
        /// container.
        /// </summary>
        [Inject]
        private DiContainer _container;
        [Inject]
        private GameStaticModel _staticModel;
        [Inject]
        private ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> _characterFactory;

        /// <summary>
        /// The room, improvement and building dictionaries share one key space: an improvement's
        /// roomId must equal a key of rooms, and each building key becomes that building's Id.
        /// </summary>
        public BaseCamp Build(string id, BaseCampStaticModel template, IDictionary<string, BuildingDynamicModel> buildings,
            IDictionary<string, RoomDynamicModel> rooms, IDictionary<string, RoomImprovementDynamicModel> improvements,
            IDictionary<string, CharacterDynamicModel> characters, Faction faction)
        {
            var buildingsController = new BuildingsController();
            // A new controller for each camp, loaded with the static building data, so the rival's
            // building states never reach the player's controller.
            buildingsController.Init(_staticModel.GetSerializedBuildingData());
            var container = new DiContainer(_container);
            container.Bind<BuildingsController>().FromInstance(buildingsController);
            var buildingsWarehouse = new RivalWarehouse<Building>();
            foreach (var pair in buildings)
            {
                // The dynamic state is stored under the key before the building with that id is
                // made and registered.
                buildingsController.SetData(pair.Key, pair.Value);
                Building building = container.Instantiate<Building>();
                building.Id = pair.Key;
                buildingsWarehouse.Register(pair.Key, building);
            }
            container.Bind<IWarehouse<Building>>().FromInstance(buildingsWarehouse);

            var camp = new BaseCamp(template, new BaseCampDynamicModel { id = id, templateId = template.id });
            var charactersWarehouse = new RivalWarehouse<Character>();
            // Characters are registered by their own data.id, not by the dictionary key, and come
            // from the factory rather than the child container.
            foreach (var data in characters.Values)
            {
                Character character = _characterFactory.Create(_staticModel.GetCharacter(data.templateId), data);
                character.Faction = faction;
                charactersWarehouse.Register(data.id, character);
                camp.Characters.Add(character);
            }
            container.Bind<IWarehouse<Character>>().FromInstance(charactersWarehouse);
            // Maps each rooms key to its model, so the improvement pass below can find a room by
            // roomId.
            var byId = new Dictionary<string, RoomModel>();
            foreach (var pair in rooms)
            {
                // Bindings in the child container take precedence here. Any IWarehouse<Building>
                // or IWarehouse<Character> a RoomModel injects is one of this camp's, because both
                // are bound above.
                RoomModel room = container.Instantiate<RoomModel>(_staticModel.GetRoom(pair.Value.templateId), pair.Value);
                room.Faction = faction;
                byId[pair.Key] = room;
                camp.AddRoom(room);
            }
            foreach (var data in improvements.Values)
            {
                RoomModel room;
                // An improvement whose roomId names no built room is skipped. For example, roomId
                // "r1" with index 2 fills slot 2 of room "r1".
                if (byId.TryGetValue(data.roomId, out room))
                {
                    room.Improvements[data.index] = RoomImprovement.Create(_staticModel.GetRoomImprovement(data.templateId), data);
                }
            }
            return camp;
        }

        /// <summary>
        /// The camp of a rival's state.
        /// </summary>
        public BaseCamp Build(string id, BaseCampStaticModel template, GameDynamicModel rival, Faction faction)
        {
            // Reads the four dictionaries straight from the rival's game state.
            return Build(id, template, rival.buildings, rival.rooms, rival.roomImprovements, rival.characters, faction);
        }
    }
}
