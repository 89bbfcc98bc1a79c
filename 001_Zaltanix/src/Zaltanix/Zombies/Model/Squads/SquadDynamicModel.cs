/*
 * Plain data behind a Squad: its id and one character id per slot.
 */
namespace Zaltanix.Zombies.Model.Squads
{
    public class SquadDynamicModel
    {
        public string id;
        public string[] characterIds;
    }
}
