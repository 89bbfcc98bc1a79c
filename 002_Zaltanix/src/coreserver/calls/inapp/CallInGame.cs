using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.inapp
{
	/// <summary>
	/// Buys an in-game offer with soft currency.
	/// </summary>
	public class CallInGame : CallBase
	{
		[JsonIgnore]
		public string inGame
		{
			set { AddParameter("inGame", value); }
		}

		public CallInGame()
		{
			command = "/InAppService/InGame";
		}

		public class Factory : CallCreator<CallInGame> { }
	}
}
