/*
 * Quest template data whose goal_* arrays are read in parallel by index; resolved_at_server
 * decides whether the quest is checked on the server or the client.
 */
using UnityEngine;
using Zaltanix.Frameworks.MVC;
using Newtonsoft.Json;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
    public class QuestStaticModel
    {
		public string id;
        public bool resolved_at_server;
        public string description;
        public string[] reward_resource;
        public int[] reward_amount;
        public string[] goal_check;
        /// <summary>
        /// The Quest constructor converts these strings into Quest.EContext values.
        /// </summary>
        public string[] goal_context;
        public string[] goal_parameter;
		public int[] goal_value;
    }
}
