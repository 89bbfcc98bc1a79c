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
            return _rooms.Remove(room);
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
