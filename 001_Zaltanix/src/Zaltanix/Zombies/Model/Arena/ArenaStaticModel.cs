/*
 * Extends the core arena template with the fields that the Arena constructor copies, including the
 * prize ids.
 */
namespace Zaltanix.Zombies.Model.Arena
{
    public class ArenaStaticModel : Zaltanix.Core.Game.Arenas.ArenaStaticModel
    {
        public string[] prizes;
        public string pin;
        public string featured_image;
        public bool is_tutorial;
        public int max_progress;
    }
}
