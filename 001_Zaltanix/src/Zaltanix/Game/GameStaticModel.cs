/*
 * Catalog of templates that adds rooms, room improvements, chapters and skills to the core
 * catalog, each in a dictionary keyed by id; the getters return null when an id is not found.
 */
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase;
using zaltanix.resources;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;

namespace Zaltanix.Game
{
    /// <summary>
    /// The game's static catalog: the core catalog closed over the game's template types.
    /// </summary>
    public class GameStaticModel : GameStaticModel<InAppStaticModel, InGameStaticModel, ResourceStaticModel, CharacterStaticModel,
        LevelingStaticModel, ItemStaticModel, BuildingStaticModel, InventoryStaticModel, Zaltanix.Zombies.Model.Config.ConfigurationStaticModel,
        Zaltanix.Zombies.Model.Gachas.GachaSpinStaticModel, BundleModel, Zaltanix.Zombies.Model.Arena.ArenaStaticModel, QuestStaticModel, QuestGroupStaticModel>
    {
        /// <summary>
        /// Public fields start as empty dictionaries, so a lookup before anything is loaded returns
        /// null instead of throwing.
        /// </summary>
        public Dictionary<string, RoomStaticModel> rooms = new Dictionary<string, RoomStaticModel>();
        public Dictionary<string, RoomImprovementStaticModel> roomImprovements = new Dictionary<string, RoomImprovementStaticModel>();
        public Dictionary<string, Zaltanix.Zombies.Model.PvE.ChapterStaticModel> chapters = new Dictionary<string, Zaltanix.Zombies.Model.PvE.ChapterStaticModel>();
        /// <summary>
        /// The skills, by the id of the character template whose skill each is.
        /// </summary>
        public Dictionary<string, Zaltanix.Zombies.Model.Skills.SkillStaticModel> skills = new Dictionary<string, Zaltanix.Zombies.Model.Skills.SkillStaticModel>();

        /// <summary>
        /// TryGetValue leaves room null for an unknown id, and that null is returned as is, so
        /// callers must check for it.
        /// </summary>
        public RoomStaticModel GetRoom(string id)
        {
            RoomStaticModel room;
            rooms.TryGetValue(id, out room);
            return room;
        }

        /// <summary>
        /// Takes a character template id, not a skill id, because skills is keyed by the owning
        /// character's template; gives null when that character has no skill entry.
        /// </summary>
        public Zaltanix.Zombies.Model.Skills.SkillStaticModel GetSkill(string templateId)
        {
            Zaltanix.Zombies.Model.Skills.SkillStaticModel skill;
            skills.TryGetValue(templateId, out skill);
            return skill;
        }

        public RoomImprovementStaticModel GetRoomImprovement(string id)
        {
            RoomImprovementStaticModel improvement;
            roomImprovements.TryGetValue(id, out improvement);
            return improvement;
        }
    }
}
