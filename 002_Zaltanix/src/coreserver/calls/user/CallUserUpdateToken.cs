/*
 * Builds the server call that sends the push token and device language; each write-only property
 * stores its value as a request parameter.
 */
using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.user
{
	/// <summary>
	/// Sends the push token and the device language.
	/// </summary>
	public class CallUserUpdateToken : CallBase
	{
		[JsonIgnore]
		public string token
		{
			// A second set replaces the first, since AddParameter writes by key.
			set { AddParameter("token", value); }
		}

		[JsonIgnore]
		public string language
		{
			set { AddParameter("language", value); }
		}

		public CallUserUpdateToken()
		{
			command = "/UserService/UpdateToken";
		}

		public class Factory : CallCreator<CallUserUpdateToken> { }
	}
}
