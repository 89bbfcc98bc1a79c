using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Views.Characters;

namespace Zaltanix.Zombies.Controllers.Characters
{
    /// <summary>
    /// Shows characters from one pool per template id (Show(templateId, character)) and finds a
    /// shown character's view. It also holds the characters' shared battle settings.
    /// </summary>
    public class CharactersController : PooledByTypeController
    {
        /// <summary>
        /// Characters at or beyond this depth (off the base, on the deploy areas) do not fight.
        /// </summary>
        public float ZAxisLimit = 100f;

        /// <summary>
        /// How far past a room's edges its fighters walk on patrol.
        /// </summary>
        public float PatrolOffsetNearDoors = 1f;

        /// <summary>
        /// Seconds a character needs to plunder a room.
        /// </summary>
        public float PlunderDuration = 5f;

        /// <summary>
        /// The view showing this character, in whichever pool; null when it is not shown.
        /// </summary>
        public CharacterView FindView(Character character)
        {
            foreach (PooledByTypeNode node in Pools)
            {
                CharacterView view = node.Pool.Find<Character, CharacterView>(model => model == character);
                if (view != null)
                {
                    return view;
                }
            }
            return null;
        }
    }
}
