using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace zaltanix.resources
{
    /// <summary>
    /// The player's balance of each resource, and the resource templates that price them in premium.
    /// </summary>
    public class ResourcesWarehouse
    {
        private Dictionary<string, ResourceStaticModel> _templates = new Dictionary<string, ResourceStaticModel>();
        private Dictionary<string, int> _amounts = new Dictionary<string, int>();

        /// <summary>
        /// Loads the templates from a JSON object keyed by resource id.
        /// </summary>
        public void Init(string json)
        {
            _templates = JsonConvert.DeserializeObject<Dictionary<string, ResourceStaticModel>>(json);
        }

        public int Get(string id)
        {
            int amount;
            return _amounts.TryGetValue(id, out amount) ? amount : 0;
        }

        public void Set(string id, int amount)
        {
            _amounts[id] = amount;
        }

        public int Store(string id, int amount)
        {
            _amounts[id] = Get(id) + amount;
            return _amounts[id];
        }

        public int Spend(string id, int amount)
        {
            _amounts[id] = Get(id) - amount;
            return _amounts[id];
        }

        public string GetPremiumId()
        {
            foreach (var resource in _templates.Values)
            {
                if (resource.premium)
                {
                    return resource.id;
                }
            }
            return null;
        }

        /// <summary>
        /// The premium price of an amount of a resource, rounded up; an unknown resource ("none")
        /// and an amount of 0 cost nothing.
        /// </summary>
        public int CalculateConversionToPremium(string id, int amount)
        {
            ResourceStaticModel resource;
            if (amount <= 0 || !_templates.TryGetValue(id, out resource))
            {
                return 0;
            }
            if (resource.premium)
            {
                return amount;
            }
            return (int)Math.Ceiling(amount / (double)resource.units_per_premium);
        }
    }
}
