using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;

namespace Zaltanix.Zombies.Model.Enemies
{
    /// <summary>
    /// An opponent the server offers for the arena, by the id of its player, with its camp: its
    /// buildings, rooms, their improvements and its characters.
    /// </summary>
    public class EnemyDynamicModel
    {
        public string id;
        public Dictionary<string, BuildingDynamicModel> buildings = new Dictionary<string, BuildingDynamicModel>();
        public Dictionary<string, RoomDynamicModel> rooms = new Dictionary<string, RoomDynamicModel>();
        public Dictionary<string, RoomImprovementDynamicModel> roomImprovements = new Dictionary<string, RoomImprovementDynamicModel>();
        public Dictionary<string, CharacterDynamicModel> characters = new Dictionary<string, CharacterDynamicModel>();
    }
}
