using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zenject;

namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// A room of a base camp: its template, its saved state and the player's building of the same
    /// id, which holds its level and construction. Improvements has one slot per improvement the
    /// template allows; an empty slot is null. Faction is the side of the base camp that holds it.
    /// </summary>
    public class RoomModel : IModel, IFactionRelated
    {
        public RoomStaticModel Template { get; private set; }
        public RoomDynamicModel Data { get; private set; }
        public Building Building { get; private set; }
        public RoomImprovement[] Improvements { get; private set; }
        public Faction Faction { get; set; }

        public RoomModel(RoomStaticModel template, RoomDynamicModel data)
        {
            Template = template;
            Data = data;
            Improvements = new RoomImprovement[template.improvements == null ? 0 : template.improvements.Length];
            Characters = new List<Character>();
        }

        /// <summary>
        /// The characters the player's state assigns to the room, in slot order; ids with no
        /// character are skipped.
        /// </summary>
        [Inject]
        private void InjectCharacters(IWarehouse<Character> characters)
        {
            if (Data.characters == null)
            {
                return;
            }
            foreach (string id in Data.characters)
            {
                Character character = characters.Find(id);
                if (character != null)
                {
                    AssignCharacter(character);
                }
            }
        }

        [Inject]
        private void InjectBuilding(IWarehouse<Building> buildings)
        {
            Building = buildings.Find(Id);
        }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public int Level { get { return Building.Level; } }

        public int X { get { return Data.x; } }

        public int Y { get { return Data.y; } }

        public int Width { get { return Template.width; } }

        public int Height { get { return Template.height; } }

        /// <summary>
        /// The characters assigned to the room; a character's slot is its index here.
        /// </summary>
        public List<Character> Characters { get; private set; }

        public int CharactersSlotsCount { get { return Template.characters_slots; } }

        /// <summary>
        /// The assigned characters that fight (workers and zombies left out), in slot order.
        /// </summary>
        public List<Character> Fighters
        {
            get { return Characters.FindAll(character => character.Role == CharacterStaticModel.ERole.Fighter); }
        }

        public int FightersCount { get { return Fighters.Count; } }

        /// <summary>
        /// The fighter at the index, or null when the room has no fighter there.
        /// </summary>
        public Character GetFighter(int index)
        {
            List<Character> fighters = Fighters;
            return index >= 0 && index < fighters.Count ? fighters[index] : null;
        }

        /// <summary>
        /// The character's index among the room's fighters, or -1 when it is not one of them.
        /// </summary>
        public int GetFighterIndex(Character character)
        {
            return Fighters.IndexOf(character);
        }

        /// <summary>
        /// Puts the character in the room's next slot; it leaves the room it had. The saved state
        /// of both rooms follows.
        /// </summary>
        public void AssignCharacter(Character character)
        {
            RoomModel previous = character.AssignedRoom;
            if (previous != null)
            {
                previous.Characters.Remove(character);
                previous.SaveCharacters();
            }
            Characters.Add(character);
            character.AssignedRoom = this;
            SaveCharacters();
        }

        private void SaveCharacters()
        {
            Data.characters = Characters.ConvertAll(character => character.Id).ToArray();
        }

        public class Factory : Factory<RoomStaticModel, RoomDynamicModel, RoomModel> { }
    }
}
