using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.user
{
	/// <summary>
	/// Asks the server for the player's ranking.
	/// </summary>
	public class CallRefreshRanking : CallBase
	{

		public CallRefreshRanking()
		{
			command = "/UserService/RefreshRanking";
		}

		public class Factory : CallCreator<CallRefreshRanking> { }
	}
}
