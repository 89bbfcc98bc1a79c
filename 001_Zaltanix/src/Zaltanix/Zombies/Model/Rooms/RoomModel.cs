using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zenject;

namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// A room of a base camp: its template, its saved state and the player's building of the same
    /// id, which holds its level and construction. Improvements has one slot per improvement the
    /// template allows; an empty slot is null. Faction is the side of the base camp that holds it.
    /// </summary>
    public partial class RoomModel : IModel, IFactionRelated
    {
        public RoomStaticModel Template { get; private set; }
        public RoomDynamicModel Data { get; private set; }
        public Building Building { get; private set; }
        public RoomImprovement[] Improvements { get; private set; }
        public Faction Faction { get; set; }

        public RoomModel(RoomStaticModel template, RoomDynamicModel data)
        {
            Template = template;
            Data = data;
            Improvements = new RoomImprovement[template.improvements == null ? 0 : template.improvements.Length];
        }

        [Inject]
        private void InjectBuilding(IWarehouse<Building> buildings)
        {
            Building = buildings.Find(Id);
        }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public int Level { get { return Building.Level; } }

        public int X { get { return Data.x; } }

        public int Y { get { return Data.y; } }

        public int Width { get { return Template.width; } }

        public int Height { get { return Template.height; } }

        /// <summary>
        /// Builds an orchard as an Orchard, so that its view (OrchardView) shows it; other rooms as RoomModel.
        /// </summary>
        public class Factory : Factory<RoomStaticModel, RoomDynamicModel, RoomModel>
        {
            [Inject] private DiContainer _container;

            public override RoomModel Create(RoomStaticModel template, RoomDynamicModel data)
            {
                if (template.type == "orchard")
                {
                    return _container.Instantiate<Orchard>(new object[] { template, data });
                }
                return base.Create(template, data);
            }
        }
    }
}
