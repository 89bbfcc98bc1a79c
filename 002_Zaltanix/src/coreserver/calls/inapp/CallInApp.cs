using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.inapp
{
	/// <summary>
	/// Sends a store purchase to the server; the answer gives the transaction id.
	/// </summary>
	public class CallInApp : CallBase
	{
		[JsonIgnore]
		public string inApp
		{
			set { AddParameter("inApp", value); }
		}

		[JsonIgnore]
		public string receipt
		{
			set { AddParameter("receipt", value); }
		}

		[JsonIgnore]
		public string key
		{
			set { AddParameter("key", value); }
		}

		public string tid;

		public CallInApp()
		{
			command = "/InAppService/InApp";
		}

		public class Factory : CallCreator<CallInApp> { }
	}
}
