using System.Collections.Generic;
using System.Linq;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Arena;
using Zenject;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The arenas of the catalog by id, each with the player's progress in it, built on each login.
    /// The same warehouse serves the core's arenas.
    /// </summary>
    public class ArenasWarehouse : LoginWarehouse<Arena>, IWarehouse<Core.Game.Arenas.Arena>
    {
        [Inject]
        private GameStaticModel _staticModel;
        [Inject]
        private IWarehouse<Progress> _progressWarehouse;

        protected override void Fill()
        {
            foreach (string id in _staticModel.Arenas)
            {
                Register(id, new Arena(_staticModel.GetArena(id) as ArenaStaticModel));
            }
            ResolveAllReferences();
        }

        /// <summary>
        /// Links the player's progress in the arena; an arena the player has no progress in keeps none.
        /// </summary>
        protected override bool ResolveReferences(Arena model)
        {
            model.Progress = _progressWarehouse.Find(model.Id);
            return model.Template != null;
        }

        Core.Game.Arenas.Arena IWarehouse<Core.Game.Arenas.Arena>.Find(string id)
        {
            return Find(id);
        }

        void IWarehouse<Core.Game.Arenas.Arena>.Register(string id, Core.Game.Arenas.Arena item)
        {
            Register(id, (Arena)item);
        }

        IEnumerator<Core.Game.Arenas.Arena> IEnumerable<Core.Game.Arenas.Arena>.GetEnumerator()
        {
            return _data.Values.Cast<Core.Game.Arenas.Arena>().GetEnumerator();
        }
    }
}
