/*
 * Saved per-player quest group state: id, template link, start time and quest ids.
 */
using Newtonsoft.Json;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
    public class QuestGroupDynamicModel
    {
		public string id;
        public string template_id;
        public int start_time;
        public string[] quests;
    }
}
