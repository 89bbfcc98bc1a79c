/*
 * Holds a base camp's rooms and characters on a grid whose size and ground row come from the
 * template, while the id is stored in the saved data. Rooms are added and removed one at a time
 * and enumerated in the order they were added. GetSector creates grid cells lazily, so each
 * in-range cell is one Sector object that later calls reuse.
 */
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Model.BaseCamps
{
    /// <summary>
    /// A base camp: the rooms placed on its grid (enumerating it gives them in the order they were
    /// added) and the characters in it.
    /// </summary>
    public class BaseCamp : IModel, IEnumerable<RoomModel>
    {
        public BaseCampStaticModel Template { get; private set; }
        public BaseCampDynamicModel Data { get; private set; }
        public IList<Character> Characters { get; private set; }

        private readonly List<RoomModel> _rooms = new List<RoomModel>();
        /// <summary>
        /// Null until the first in-range GetSector call; after that each cell stays null until it
        /// is first asked for.
        /// </summary>
        private Sector[,] _sectors;

        public BaseCamp(BaseCampStaticModel template, BaseCampDynamicModel data)
        {
            Template = template;
            Data = data;
            Characters = new List<Character>();
        }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public int Width { get { return Template.width; } }

        public int Height { get { return Template.height; } }

        public int GroundLevel { get { return Template.ground_level; } }

        public void AddRoom(RoomModel room)
        {
            _rooms.Add(room);
        }

        public bool RemoveRoom(RoomModel room)
        {
            // Returns false if the room was not in the list; if the same room was added twice,
            // only its first entry is removed.
            return _rooms.Remove(room);
        }

        /// <summary>
        /// The cell at a column and row of the grid; null outside it.
        /// </summary>
        public Sector GetSector(int x, int y)
        {
            // Bounds are checked before the array is created, so out-of-range calls never allocate
            // it; on a 4x3 camp, (4,0) gives null and (3,2) gives Sector_3_2.
            if (x < 0 || y < 0 || x >= Width || y >= Height)
            {
                return null;
            }
            if (_sectors == null)
            {
                _sectors = new Sector[Width, Height];
            }
            if (_sectors[x, y] == null)
            {
                _sectors[x, y] = new Sector(x, y);
            }
            return _sectors[x, y];
        }

        public IEnumerator<RoomModel> GetEnumerator()
        {
            return _rooms.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
