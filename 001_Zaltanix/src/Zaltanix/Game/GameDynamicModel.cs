/*
 * Holds a player's state as read from JSON. Rooms and room improvements sit by id behind
 * properties whose setters merge incoming data into the kept dictionaries, while enemies and
 * squads are replaced whole. Lookups return null for unknown ids and setters add or overwrite by
 * id. Two item helpers count and take units of a template across the inherited items' stacks.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Statistics;
using Zaltanix.Zombies.Model.Enemies;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;

namespace Zaltanix.Game
{
    /// <summary>
    /// The game's player state: the core dynamic model closed over the game's model types.
    /// </summary>
    public class GameDynamicModel : GameDynamicModel<PlayerDynamicModel, CharacterDynamicModel, ItemDynamicModel, BuildingDynamicModel,
        InventoryDynamicModel, ProgressDynamicModel, QuestDynamicModel, QuestGroupDynamicModel, StatisticsDynamicModel>
    {
        protected Dictionary<string, RoomDynamicModel> _rooms = new Dictionary<string, RoomDynamicModel>();
        /// <summary>
        /// With Replace, Json.NET builds a new dictionary and passes it to this setter. The setter
        /// hands it to PopulateDictionary together with _rooms, so the object the getter returns is
        /// never swapped out.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, RoomDynamicModel> rooms {
            get { return _rooms; }
            set { _jsonSystem.PopulateDictionary(_rooms, value); }
        }

        protected Dictionary<string, RoomImprovementDynamicModel> _roomImprovements = new Dictionary<string, RoomImprovementDynamicModel>();
        /// <summary>
        /// Same pattern as rooms: the _roomImprovements instance is kept and incoming data goes
        /// through PopulateDictionary.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, RoomImprovementDynamicModel> roomImprovements {
            get { return _roomImprovements; }
            set { _jsonSystem.PopulateDictionary(_roomImprovements, value); }
        }

        /// <summary>
        /// The opponents the server offered for the arena, replaced by each refresh.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, EnemyDynamicModel> enemies = new Dictionary<string, EnemyDynamicModel>();

        /// <summary>
        /// The player's squads, the characters each takes to battle by slot.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, Zaltanix.Zombies.Model.Squads.SquadDynamicModel> squads = new Dictionary<string, Zaltanix.Zombies.Model.Squads.SquadDynamicModel>();

        /// <summary>
        /// Read at each get: a Keys collection taken before enemies is replaced keeps showing the
        /// old dictionary.
        /// </summary>
        public IEnumerable<string> Enemies {
            get { return enemies.Keys; }
        }

        /// <summary>
        /// An unknown id gives null, since TryGetValue leaves the out value at its default; a null
        /// id throws from the dictionary.
        /// </summary>
        public EnemyDynamicModel GetEnemy(string id) {
            EnemyDynamicModel enemy;
            enemies.TryGetValue(id, out enemy);
            return enemy;
        }

        public IEnumerable<string> Rooms {
            get { return _rooms.Keys; }
        }

        public IEnumerable<string> RoomImprovements {
            get { return _roomImprovements.Keys; }
        }

        public RoomDynamicModel GetRoom(string id) {
            RoomDynamicModel room;
            _rooms.TryGetValue(id, out room);
            return room;
        }

        public RoomImprovementDynamicModel GetRoomImprovement(string id) {
            RoomImprovementDynamicModel improvement;
            _roomImprovements.TryGetValue(id, out improvement);
            return improvement;
        }

        /// <summary>
        /// Adds or overwrites by id; the given RoomDynamicModel is what GetRoom returns afterwards.
        /// </summary>
        public void SetRoom(string id, RoomDynamicModel room) {
            _rooms[id] = room;
        }

        public void SetRoomImprovement(string id, RoomImprovementDynamicModel improvement) {
            _roomImprovements[id] = improvement;
        }

        /// <summary>
        /// How many units of an item template the player holds, over all its stacks.
        /// </summary>
        public int GetItemQuantity(string templateId)
        {
            // Sums every stack of the template, e.g. stacks of 3 and 5 give 8; gives 0 when the
            // player holds none.
            int quantity = 0;
            foreach (var item in items.Values)
            {
                if (item.templateId == templateId)
                    quantity += item.quantity;
            }
            return quantity;
        }

        /// <summary>
        /// Takes up to quantity units of an item template, stack after stack; a stack may be left empty.
        /// </summary>
        public void RemoveItemQuantity(string templateId, int quantity)
        {
            // Stacks are drained in the items dictionary's enumeration order. E.g. with stacks of
            // 3 and 5 and 4 asked for, the first gives 3 and drops to 0, and the second gives 1
            // and keeps 4. Asking for more than is held empties every matching stack without
            // error; zero or less removes nothing.
            foreach (var item in items.Values)
            {
                if (quantity <= 0)
                    break;
                if (item.templateId != templateId)
                    continue;
                int taken = System.Math.Min(item.quantity, quantity);
                item.quantity -= taken;
                quantity -= taken;
            }
        }
    }
}
