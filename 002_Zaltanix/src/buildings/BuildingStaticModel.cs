using haxe.root;

namespace zaltanix.buildings
{
    /// <summary>
    /// A building template of the catalog. The per-level arrays are indexed by building level (0 is
    /// the first construction); a level exists while build_duration has an entry for it.
    /// </summary>
    public class BuildingStaticModel
    {
        public string id;

        /// <summary>
        /// Id of the worker template a regular build of this building occupies; "none" needs none.
        /// </summary>
        public string worker_required = "none";

        /// <summary>
        /// Indexed by the main building's level: how many instances of this template may exist.
        /// </summary>
        public Array<int> max_per_main_building_level = new Array<int>();

        /// <summary>
        /// The main building level each level of this building requires.
        /// </summary>
        public Array<int> main_building_level = new Array<int>();

        /// <summary>
        /// Seconds to build each level.
        /// </summary>
        public Array<int> build_duration = new Array<int>();

        /// <summary>
        /// The two costs of each level; a resource "none" costs nothing.
        /// </summary>
        public Array<string> build_resource_1 = new Array<string>();
        public Array<int> build_cost_1 = new Array<int>();
        public Array<string> build_resource_2 = new Array<string>();
        public Array<int> build_cost_2 = new Array<int>();

        /// <summary>
        /// What each level produces, in units per hour, and how much of it it can hold.
        /// </summary>
        public Array<string> resource_produced = new Array<string>();
        public Array<int> resource_production = new Array<int>();
        public Array<int> resource_storage = new Array<int>();

        /// <summary>
        /// A boost multiplies production by boost_factor for boost_duration seconds.
        /// </summary>
        public int boost_duration;
        public double boost_factor = 1;
    }
}
