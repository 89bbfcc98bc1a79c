using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Views.Arenas;

namespace Zaltanix.Zombies.Controllers.Arena
{
    /// <summary>
    /// Pools the arena cards of the arenas menu, one card per arena.
    /// </summary>
    public class ArenaController : PooledController<Model.Arena.Arena, ArenaUIView> {}
}
