/*
 * Keeps a squad's slots in two parallel arrays matched by slot index: the id strings in its
 * SquadDynamicModel and the Character objects in Characters. AssignCharacter writes both arrays,
 * and ResizeCharacters grows both. The getters return null or an empty string for slots out of
 * range instead of failing.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;

namespace Zaltanix.Zombies.Model.Squads
{
    public class Squad : IModel
    {
        public Squad(SquadDynamicModel data)
        {
            Data = data;
            // Characters starts all null, with one slot per stored id, so characterIds must not be
            // null here. AssignCharacter fills the slots later.
            Characters = new Character[Data.characterIds.Length];
        }

        public string Id {
            get {
                return Data.id;
            }
            set {
                Data.id = value;
            }
        }

        public SquadDynamicModel Data { get; private set; }

        public Character[] Characters { get; protected set; }

        /// <summary>
        /// Counts slots, empty ones included.
        /// </summary>
        public int CharactersCount
        {
            get
            {
                return Data.characterIds.Length;
            }
        }

        /// <summary>
        /// The arrays only grow: a capacity at or below the current length leaves them as they are.
        /// Example: three slots resized to 5 keep entries 0 to 2 and add two empty slots.
        /// </summary>
        public void ResizeCharacters(int capacity)
        {
            if (Data.characterIds.Length < capacity)
            {
                var characterIds = new string[capacity];
                if (Data.characterIds != null)
                {
                    for (var i = 0; i < Data.characterIds.Length; i++)
                    {
                        characterIds[i] = Data.characterIds[i];
                    }
                }
                Data.characterIds = characterIds;
            }

            if (Characters.Length < capacity)
            {
                var integrants = new Character[capacity];
                if (Characters != null)
                {
                    for (var i = 0; i < Characters.Length; i++)
                    {
                        integrants[i] = Characters[i];
                    }
                }
                Characters = integrants;
            }
        }

        public Character GetCharacter(int slotIndex)
        {
            if (slotIndex < 0)
            {
                return null;
            }

            if (slotIndex >= Characters.Length)
            {
                return null;
            }

            return Characters[slotIndex];
        }

        public string GetCharacterId(int slotIndex)
        {
            if (slotIndex < 0)
            {
                return string.Empty;
            }

            if (slotIndex >= Data.characterIds.Length)
            {
                return string.Empty;
            }

            return Data.characterIds[slotIndex];
        }

        public bool AssignCharacter(Character character, int slotIndex)
        {
            if (slotIndex < 0)
            {
                return false;
            }

            // Bounds are checked against Characters only, so both arrays are expected to have the
            // same length.
            if (slotIndex >= Characters.Length)
            {
                return false;
            }

            Characters[slotIndex] = character;
            // character must not be null, since its Id is copied into the data.
            Data.characterIds[slotIndex] = character.Id;

            return true;
        }

        public bool IsCharacterInSquad(string characterId)
        {
            for (int i = 0; i < Characters.Length; ++i)
            {
                Character character = Characters[i];
                // Empty slots are skipped, and ids are compared by string equality.
                if (character == null)
                {
                    continue;
                }

                if (character.Id == characterId)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
