using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.quests
{
	/// <summary>
	/// Asks the server for the player's quests.
	/// </summary>
	public class CallQuestsRefresh : CallBase
	{

		public CallQuestsRefresh()
		{
			command = "/QuestService/Refresh";
		}

		public class Factory : CallCreator<CallQuestsRefresh> { }
	}
}
