using System.Collections.Generic;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Model.Characters;
using Zenject;

namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// The characters assigned to a room, as the player's state lists them for the room
    /// (RoomDynamicModel.characters, in slot order); the template says how many slots it has.
    /// Its fighters are the assigned characters of the Fighter role.
    /// </summary>
    public partial class RoomModel
    {
        private readonly List<Character> _characters = new List<Character>();

        /// <summary>
        /// Ids with no character in the warehouse are skipped.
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

        /// <summary>
        /// The characters assigned to the room; a character's slot is its index here.
        /// </summary>
        public List<Character> Characters
        {
            get { return _characters; }
        }

        public int CharactersSlotsCount
        {
            get { return Template.characters_slots; }
        }

        /// <summary>
        /// The assigned characters that fight (workers and zombies left out), in slot order.
        /// </summary>
        public List<Character> Fighters
        {
            get { return _characters.FindAll(character => character.Role == CharacterStaticModel.ERole.Fighter); }
        }

        public int FightersCount
        {
            get { return Fighters.Count; }
        }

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
                previous._characters.Remove(character);
                previous.SaveCharacters();
            }
            _characters.Add(character);
            character.AssignedRoom = this;
            SaveCharacters();
        }

        private void SaveCharacters()
        {
            Data.characters = _characters.ConvertAll(character => character.Id).ToArray();
        }
    }
}
