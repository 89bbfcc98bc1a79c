using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;

namespace Zaltanix.Zombies.Model.PvE
{
    /// <summary>
    /// A level of the catalog: the enemy base camp to attack, as a player's state holds one (its
    /// buildings, rooms, their improvements and the characters in it) on a grid of the given size.
    /// </summary>
    public class LevelStaticModel
    {
        public string id;
        public BaseCampStaticModel base_camp;
        public Dictionary<string, BuildingDynamicModel> buildings = new Dictionary<string, BuildingDynamicModel>();
        public Dictionary<string, RoomDynamicModel> rooms = new Dictionary<string, RoomDynamicModel>();
        public Dictionary<string, RoomImprovementDynamicModel> roomImprovements = new Dictionary<string, RoomImprovementDynamicModel>();
        public Dictionary<string, CharacterDynamicModel> characters = new Dictionary<string, CharacterDynamicModel>();
    }
}
