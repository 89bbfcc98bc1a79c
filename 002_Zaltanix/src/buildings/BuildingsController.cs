using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using zaltanix.resources;

namespace zaltanix.buildings
{
    /// <summary>
    /// The player's buildings: their construction and upgrades, paid with regular resources over
    /// time or at once with premium, and what they produce. Times are absolute seconds on the clock
    /// UpdateTime sets; costs are paid to and products stored in the resources warehouse.
    /// </summary>
    public class BuildingsController
    {
        private const string NONE = "none";

        public ResourcesWarehouse resources;
        public string main_building_id;
        public BuildingOperationResult lastOperation = new BuildingOperationResult();

        private Dictionary<string, BuildingStaticModel> _templates = new Dictionary<string, BuildingStaticModel>();
        private Dictionary<string, BuildingDynamicModel> _buildings = new Dictionary<string, BuildingDynamicModel>();
        private int _now;

        /// <summary>
        /// Loads the templates from a JSON object keyed by template id.
        /// </summary>
        public void Init(string json)
        {
            _templates = JsonConvert.DeserializeObject<Dictionary<string, BuildingStaticModel>>(json);
        }

        public void UpdateTime(int now)
        {
            _now = now;
        }

        public BuildingStaticModel GetTemplate(string templateId)
        {
            BuildingStaticModel template;
            return templateId != null && _templates.TryGetValue(templateId, out template) ? template : null;
        }

        public IEnumerable<string> GetIds()
        {
            return _buildings.Keys;
        }

        public BuildingDynamicModel GetData(string id)
        {
            BuildingDynamicModel building;
            return id != null && _buildings.TryGetValue(id, out building) ? building : null;
        }

        /// <summary>
        /// Takes in a building the player already owns, as the server keeps it.
        /// </summary>
        public void SetData(string id, BuildingDynamicModel building)
        {
            _buildings[id] = building;
        }

        #region Construction

        /// <summary>
        /// Starts the first construction of a new building, paying its level 0 costs.
        /// </summary>
        public bool Create(string id, string templateId, object extra)
        {
            var template = GetTemplate(templateId);
            if (!CanCreate(id, template) || !IsWorkerAvailable(template.worker_required, false) || !Pay(template, 0))
            {
                return false;
            }
            StartBuild(Add(id, template), 0);
            return true;
        }

        /// <summary>
        /// Creates a finished building, paying its whole level 0 price in premium.
        /// </summary>
        public bool CreateInstantly(string id, string templateId, object extra)
        {
            var template = GetTemplate(templateId);
            if (!CanCreate(id, template) || !PayPremium(CalculatePremiumCost(template, 0)))
            {
                return false;
            }
            var building = Add(id, template);
            building.targetLevel = 0;
            Complete(building);
            return true;
        }

        /// <summary>
        /// Starts an upgrade to the given level, paying its costs.
        /// </summary>
        public bool Build(string id, int level, object extra)
        {
            var building = GetData(id);
            if (!CanBuild(building, level))
            {
                return false;
            }
            var template = GetTemplate(building.templateId);
            if (!IsWorkerAvailable(template.worker_required, false) || !Pay(template, level))
            {
                return false;
            }
            StartBuild(building, level);
            return true;
        }

        /// <summary>
        /// Brings a building to the given level at once, paying the level's whole price in premium.
        /// </summary>
        public bool BuildInstantly(string id, int level, object extra)
        {
            var building = GetData(id);
            if (!CanBuild(building, level) || !PayPremium(CalculateBuildPremiumCost(id, level)))
            {
                return false;
            }
            building.targetLevel = level;
            Complete(building);
            return true;
        }

        /// <summary>
        /// Finishes a build whose time is up.
        /// </summary>
        public bool FinishBuild(string id)
        {
            if (!CheckBuildCompletion(id))
            {
                return false;
            }
            Complete(GetData(id));
            return true;
        }

        /// <summary>
        /// Finishes a running build now, paying the remaining time in premium.
        /// </summary>
        public bool FinishBuildInstantly(string id, object extra)
        {
            var building = GetData(id);
            if (building == null || building.bIsBuilding == 0 || !PayPremium(CalculateFinishPremiumCost(id, building.targetLevel)))
            {
                return false;
            }
            Complete(building);
            return true;
        }

        /// <summary>
        /// True when a build runs and its time is up; it does not finish it.
        /// </summary>
        public bool CheckBuildCompletion(string id)
        {
            var building = GetData(id);
            return building != null && building.bIsBuilding == 1 && _now >= building.buildEndTime;
        }

        /// <summary>
        /// Stops a running upgrade: the building keeps its level and its costs are given back.
        /// </summary>
        public bool CancelLevelUp(string id)
        {
            var building = GetData(id);
            if (building == null || building.bIsBuilding == 0 || building.level < 0)
            {
                return false;
            }
            var template = GetTemplate(building.templateId);
            Refund(template.build_resource_1[building.targetLevel], template.build_cost_1[building.targetLevel]);
            Refund(template.build_resource_2[building.targetLevel], template.build_cost_2[building.targetLevel]);
            building.bIsBuilding = 0;
            return true;
        }

        /// <summary>
        /// Seconds left of the running build, 0 when none runs. The level is the one being built.
        /// </summary>
        public int CalculateBuildRemainingTime(string id, int level)
        {
            var building = GetData(id);
            if (building == null || building.bIsBuilding == 0)
            {
                return 0;
            }
            return Math.Max(0, building.buildEndTime - _now);
        }

        /// <summary>
        /// The premium that finishes the running build now.
        /// </summary>
        public int CalculateFinishPremiumCost(string id, int level)
        {
            return resources.CalculateConversionToPremium("time", CalculateBuildRemainingTime(id, level));
        }

        /// <summary>
        /// The premium that brings a building to a level at once.
        /// </summary>
        public int CalculateBuildPremiumCost(string id, int level)
        {
            var building = GetData(id);
            return building == null ? 0 : CalculatePremiumCost(GetTemplate(building.templateId), level);
        }

        /// <summary>
        /// True when the level exists and the main building has the level it requires.
        /// </summary>
        public bool CanBeBuiltByLevel(string templateId, int level)
        {
            var template = GetTemplate(templateId);
            return template != null && HasLevel(template, level) && GetMainLevel() >= template.main_building_level[level];
        }

        /// <summary>
        /// True when the warehouse holds the costs of the level.
        /// </summary>
        public bool CanBeBuiltByResources(string templateId, int level)
        {
            var template = GetTemplate(templateId);
            return template != null && HasResources(template, level);
        }

        /// <summary>
        /// A worker is one finished building of the worker template; it is busy while a regular
        /// build that requires it runs. An instant operation holds no worker.
        /// </summary>
        public bool IsWorkerAvailable(string workerId, bool instant)
        {
            if (instant || workerId == null || workerId == NONE)
            {
                return true;
            }
            int workers = 0;
            foreach (var building in _buildings.Values)
            {
                if (building.templateId == workerId && building.level >= 0)
                {
                    workers++;
                }
                if (building.bIsBuilding == 1 && GetTemplate(building.templateId).worker_required == workerId)
                {
                    workers--;
                }
            }
            return workers > 0;
        }

        #endregion
        #region Production

        /// <summary>
        /// Stores what the building produced since it last counted, up to its storage; returns the
        /// units this call stored.
        /// </summary>
        public int ProduceResources(string id)
        {
            return Produce(GetData(id), false);
        }

        /// <summary>
        /// As ProduceResources, but the player's balance of the product counts against the storage.
        /// </summary>
        public int ProduceCombinedResources(string id)
        {
            return Produce(GetData(id), true);
        }

        /// <summary>
        /// Moves the stored units to the warehouse and returns them.
        /// </summary>
        public int CollectResources(string id)
        {
            var building = GetData(id);
            if (building == null || building.level < 0)
            {
                return 0;
            }
            int collected = building.storedResources;
            building.storedResources = 0;
            building.lastProductionTime = _now;
            resources.Store(GetTemplate(building.templateId).resource_produced[building.level], collected);
            return collected;
        }

        /// <summary>
        /// The storage of a resource: the sum over finished buildings that produce it.
        /// </summary>
        public int CalculateMaxCapacity(string resourceId)
        {
            int capacity = 0;
            foreach (var building in _buildings.Values)
            {
                var template = GetTemplate(building.templateId);
                if (building.level >= 0 && template.resource_produced[building.level] == resourceId)
                {
                    capacity += template.resource_storage[building.level];
                }
            }
            return capacity;
        }

        public static double CalculateRegularProduction(double ratePerHour, int from, int to)
        {
            return ratePerHour * (to - from) / 3600.0;
        }

        /// <summary>
        /// The extra a boost adds over the part of [from, to] it covers.
        /// </summary>
        public static double CalculateBoostedProduction(double ratePerHour, int from, int boostStart, int boostDuration, double factor, int to)
        {
            int overlap = Math.Min(to, boostStart + boostDuration) - Math.Max(from, boostStart);
            return overlap > 0 ? ratePerHour * (factor - 1) * overlap / 3600.0 : 0;
        }

        public static double CalculateProduction(double ratePerHour, int from, int boostStart, int boostDuration, double factor, int to)
        {
            return CalculateRegularProduction(ratePerHour, from, to) + CalculateBoostedProduction(ratePerHour, from, boostStart, boostDuration, factor, to);
        }

        #endregion
        #region Private

        private bool CanCreate(string id, BuildingStaticModel template)
        {
            if (template == null || string.IsNullOrEmpty(id) || !char.IsLetter(id[0]) || _buildings.ContainsKey(id))
            {
                return false;
            }
            int count = 0;
            foreach (var building in _buildings.Values)
            {
                if (building.templateId == template.id)
                {
                    count++;
                }
            }
            return count < template.max_per_main_building_level[GetMainLevel()];
        }

        private bool CanBuild(BuildingDynamicModel building, int level)
        {
            return building != null && building.bIsBuilding == 0 && HasLevel(GetTemplate(building.templateId), level);
        }

        private static bool HasLevel(BuildingStaticModel template, int level)
        {
            return level >= 0 && level < template.build_duration.length;
        }

        private int GetMainLevel()
        {
            var main = GetData(main_building_id);
            return main == null ? 0 : Math.Max(0, main.level);
        }

        private BuildingDynamicModel Add(string id, BuildingStaticModel template)
        {
            var building = new BuildingDynamicModel { templateId = template.id };
            _buildings[id] = building;
            return building;
        }

        private void StartBuild(BuildingDynamicModel building, int level)
        {
            var duration = GetTemplate(building.templateId).build_duration[level];
            building.targetLevel = level;
            building.bIsBuilding = 1;
            building.buildStartTime = _now;
            building.buildEndTime = _now + duration;
            if (duration == 0)
            {
                Complete(building);
            }
        }

        private void Complete(BuildingDynamicModel building)
        {
            building.level = building.targetLevel;
            building.bIsBuilding = 0;
            building.lastProductionTime = _now;
            building.productionRemainder = 0;
        }

        private bool HasResources(BuildingStaticModel template, int level)
        {
            string resource1 = template.build_resource_1[level], resource2 = template.build_resource_2[level];
            int cost1 = template.build_cost_1[level], cost2 = template.build_cost_2[level];
            if (resource1 == resource2)
            {
                return IsFree(resource1, cost1 + cost2) || resources.Get(resource1) >= cost1 + cost2;
            }
            return (IsFree(resource1, cost1) || resources.Get(resource1) >= cost1)
                && (IsFree(resource2, cost2) || resources.Get(resource2) >= cost2);
        }

        private static bool IsFree(string resource, int cost)
        {
            return resource == null || resource == NONE || cost <= 0;
        }

        private bool Pay(BuildingStaticModel template, int level)
        {
            if (!HasResources(template, level))
            {
                return false;
            }
            if (!IsFree(template.build_resource_1[level], template.build_cost_1[level]))
            {
                resources.Spend(template.build_resource_1[level], template.build_cost_1[level]);
            }
            if (!IsFree(template.build_resource_2[level], template.build_cost_2[level]))
            {
                resources.Spend(template.build_resource_2[level], template.build_cost_2[level]);
            }
            return true;
        }

        private void Refund(string resource, int cost)
        {
            if (!IsFree(resource, cost))
            {
                resources.Store(resource, cost);
            }
        }

        /// <summary>
        /// The premium price of a level: its costs and its build time, each converted.
        /// </summary>
        private int CalculatePremiumCost(BuildingStaticModel template, int level)
        {
            return resources.CalculateConversionToPremium(template.build_resource_1[level], template.build_cost_1[level])
                + resources.CalculateConversionToPremium(template.build_resource_2[level], template.build_cost_2[level])
                + resources.CalculateConversionToPremium("time", template.build_duration[level]);
        }

        private bool PayPremium(int cost)
        {
            var premiumId = resources.GetPremiumId();
            if (resources.Get(premiumId) < cost)
            {
                return false;
            }
            resources.Spend(premiumId, cost);
            return true;
        }

        /// <summary>
        /// Counts production from lastProductionTime to now at the building's level. A full storage
        /// drops the excess and restarts the count; in combined mode, when the player's balance
        /// alone fills the storage, nothing is counted and the clock stays.
        /// </summary>
        private int Produce(BuildingDynamicModel building, bool combined)
        {
            if (building == null || building.level < 0)
            {
                return 0;
            }
            var template = GetTemplate(building.templateId);
            int level = building.level;
            int room = template.resource_storage[level] - building.storedResources;
            if (combined)
            {
                room -= resources.Get(template.resource_produced[level]);
                if (room <= 0)
                {
                    return 0;
                }
            }
            double produced = building.productionRemainder + CalculateProduction(template.resource_production[level],
                building.lastProductionTime, building.boostStartTime, building.boostStartTime < 0 ? 0 : template.boost_duration, template.boost_factor, _now);
            int units = (int)Math.Floor(produced);
            if (units >= room)
            {
                units = Math.Max(0, room);
                building.productionRemainder = 0;
            }
            else
            {
                building.productionRemainder = produced - units;
            }
            building.lastProductionTime = _now;
            building.storedResources += units;
            if (combined)
            {
                lastOperation.errorCode = 200;
            }
            return units;
        }

        #endregion
    }
}
