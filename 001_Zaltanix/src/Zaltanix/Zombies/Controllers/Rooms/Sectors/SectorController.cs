using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.Rooms.Sectors;

namespace Zaltanix.Zombies.Controllers.Rooms.Sectors
{
    /// <summary>
    /// Pools the views of a base camp's cells: one per cell, laid on the camp's grid.
    /// </summary>
    public class SectorController : PooledController<Sector, SectorView>
    {
        private bool _initialized;
        private readonly HashSet<string> _highlighted = new HashSet<string>();

        /// <summary>
        /// Frees the previous camp's cells and shows one view per cell of this camp, each at its
        /// cell of the grid, highlighted if it was. Cells below the ground show their underground
        /// tile.
        /// </summary>
        public void Show(BaseCamp baseCamp, MouseToGrid grid, Transform parent)
        {
            if (pool == null && GetComponent<Zaltanix.Core.Game.Utils.Pools.ObjectPool>() == null)
            {
                Debug.LogWarning("SectorController: no pool for the sector views");
                return;
            }
            if (!_initialized)
            {
                Initialize();
                _initialized = true;
            }
            FreeAll();

            for (int x = 0; x < baseCamp.Width; x++)
            {
                for (int y = 0; y < baseCamp.Height; y++)
                {
                    SectorView view = Show(baseCamp.GetSector(x, y), parent);
                    view.transform.position = grid.ConvertToWorldPosition(x, y);
                    view.ToggleUndergroundTile(y < baseCamp.GroundLevel);
                    view.Highlight(_highlighted.Contains(view.Model.Id));
                }
            }
        }

        public SectorView FindView(int x, int y)
        {
            if (pool == null)
            {
                return null;
            }
            return Find(sector => sector.X == x && sector.Y == y);
        }

        public SectorView FindView(string sectorId)
        {
            if (pool == null)
            {
                return null;
            }
            return Find(sector => sector.Id == sectorId);
        }

        /// <summary>
        /// The highlight is kept by id, so a sector shown later (or shown again) comes highlighted.
        /// </summary>
        public void Highlight(string sectorId, bool toggle)
        {
            if (toggle)
            {
                _highlighted.Add(sectorId);
            }
            else
            {
                _highlighted.Remove(sectorId);
            }

            SectorView view = FindView(sectorId);
            if (view != null)
            {
                view.Highlight(toggle);
            }
        }

        public void ToggleUndergroundTile(int x, int y, bool toggle)
        {
            SectorView view = FindView(x, y);
            if (view != null)
            {
                view.ToggleUndergroundTile(toggle);
            }
        }
    }
}
