/*
 * Builds a claim request that names a quest by both its group and its id. Each write-only property
 * adds one string parameter to the call.
 */
using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.quests
{
	/// <summary>
	/// Claims a completed quest of a group.
	/// </summary>
	public class CallQuestsClaim : CallBase
	{
		[JsonIgnore]
		public string QuestGroup
		{
			set { AddParameter("QuestGroup", value); }
		}

		[JsonIgnore]
		public string QuestId
		{
			set { AddParameter("QuestId", value); }
		}

		public CallQuestsClaim()
		{
			command = "/QuestService/Claim";
		}

		public class Factory : CallCreator<CallQuestsClaim> { }
	}
}
