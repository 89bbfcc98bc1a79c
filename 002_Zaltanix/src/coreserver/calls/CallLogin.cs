using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// Logs in with the device's player id; the answer gives the session, the static catalog and the player's state.
	/// </summary>
	public class CallLogin : CallBase
	{
		[JsonIgnore]
		public string PlayerId
		{
			set { AddParameter("id_user", value); }
		}

		public string session;
		public string id_user;
		public Newtonsoft.Json.Linq.JObject staticData;
		public Newtonsoft.Json.Linq.JObject user;
		public Newtonsoft.Json.Linq.JObject player;

		public CallLogin()
		{
			command = "login";
		}

		public class Factory : CallCreator<CallLogin> { }
	}
}
