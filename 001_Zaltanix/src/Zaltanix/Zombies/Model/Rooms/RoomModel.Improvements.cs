using Zaltanix.Zombies.Model.Rooms.Improvements;

namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// Where a room's improvements stand: a grid of Width x Height cells, counted from the room's
    /// lower left cell, each holding at most one improvement. The grid is laid out from the
    /// improvements' saved cells the first time it is read.
    /// </summary>
    public partial class RoomModel
    {
        private RoomImprovement[,] _improvementsGrid;

        public RoomImprovement[,] ImprovementsGrid
        {
            get
            {
                if (_improvementsGrid == null)
                {
                    _improvementsGrid = new RoomImprovement[Width, Height];
                    for (int i = 0; i < Improvements.Length; i++)
                    {
                        if (Improvements[i] != null)
                        {
                            PlaceImprovement(Improvements[i]);
                        }
                    }
                }
                return _improvementsGrid;
            }
        }

        /// <summary>
        /// The improvement in the template's first slot, which the room is built with.
        /// </summary>
        public RoomImprovement MainImprovement
        {
            get { return Improvements.Length > 0 ? Improvements[0] : null; }
        }

        /// <summary>
        /// The last level of the room's building (levels count from 0).
        /// </summary>
        public int MaxLevel
        {
            get { return Building.Template.build_duration.length - 1; }
        }

        /// <summary>
        /// Puts the improvement in the first free slot and returns that slot, or -1 when the room
        /// has none free.
        /// </summary>
        public int RegisterAvailableImprovement(RoomImprovement improvement)
        {
            for (int i = 0; i < Improvements.Length; i++)
            {
                if (Improvements[i] == null)
                {
                    Improvements[i] = improvement;
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The improvement in a cell; null for an empty cell or one outside the room.
        /// </summary>
        public RoomImprovement GetImprovement(int x, int y)
        {
            if (!IsInside(x, y))
            {
                return null;
            }
            return ImprovementsGrid[x, y];
        }

        /// <summary>
        /// Puts the improvement in the cell its X and Y name; a cell outside the room is ignored.
        /// </summary>
        public void PlaceImprovement(RoomImprovement improvement)
        {
            if (IsInside(improvement.X, improvement.Y))
            {
                ImprovementsGrid[improvement.X, improvement.Y] = improvement;
            }
        }

        /// <summary>
        /// Empties every cell holding the improvement (it stays in its slot).
        /// </summary>
        public void RemoveImprovement(RoomImprovement improvement)
        {
            RoomImprovement[,] grid = ImprovementsGrid;
            for (int x = 0; x < grid.GetLength(0); x++)
            {
                for (int y = 0; y < grid.GetLength(1); y++)
                {
                    if (grid[x, y] == improvement)
                    {
                        grid[x, y] = null;
                    }
                }
            }
        }

        public void RemoveImprovement(int x, int y)
        {
            if (IsInside(x, y))
            {
                ImprovementsGrid[x, y] = null;
            }
        }

        private bool IsInside(int x, int y)
        {
            return x >= 0 && y >= 0 && x < Width && y < Height;
        }
    }
}
