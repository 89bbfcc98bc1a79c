using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.user
{
	/// <summary>
	/// Asks the server for the player's ranking.
	/// </summary>
	public class CallRefreshRanking : CallBase
	{
		/// <summary>
		/// The answer: the rankings by id, as the rankings cache reads them.
		/// </summary>
		public Newtonsoft.Json.Linq.JObject rankings;

		public CallRefreshRanking()
		{
			command = "/UserService/RefreshRanking";
		}

		public class Factory : CallCreator<CallRefreshRanking> { }
	}
}
