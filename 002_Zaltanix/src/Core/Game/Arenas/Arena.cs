using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Arenas
{
    /// <summary>
    /// An arena of the catalog: the elo range [MinElo, MaxElo) it takes, and the player's progress
    /// in it (null while the player has none).
    /// </summary>
    public class Arena : IModel
    {
        public string Id { get; set; }
        public ArenaStaticModel Template { get; private set; }
        public int MinElo { get; private set; }
        public int MaxElo { get; private set; }
        public Progress Progress { get; set; }

        public Arena(ArenaStaticModel template)
        {
            Template = template;
            Id = template.id;
            MinElo = template.min_elo;
            MaxElo = template.max_elo;
        }
    }
}
