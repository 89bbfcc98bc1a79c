using Zaltanix.Frameworks.MVC;
using Zenject;

namespace zaltanix.buildings
{
    /// <summary>
    /// One of the player's buildings as the game sees it: its template and its state, read live from
    /// the buildings controller by Id.
    /// </summary>
    public class Building : IModel
    {
        [Inject]
        private BuildingsController _buildings;

        public string Id { get; set; }

        public BuildingDynamicModel Data { get { return _buildings.GetData(Id); } }

        public BuildingStaticModel Template { get { return _buildings.GetTemplate(Data.templateId); } }

        public int Level { get { return Data.level; } }

        public bool IsBuilding { get { return Data.bIsBuilding == 1; } }

        public int GetBuildDuration(int level)
        {
            return Template.build_duration[level];
        }

        /// <summary>
        /// The first cost of a level, the one the game offers to pay with.
        /// </summary>
        public string GetBuildResource(int level)
        {
            return Template.build_resource_1[level];
        }

        public int GetBuildCost(int level)
        {
            return Template.build_cost_1[level];
        }

        public int GetMainBuildingRequirement(int level)
        {
            return Template.main_building_level[level];
        }
    }
}
