using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.inapp
{
	/// <summary>
	/// Asks whether a transaction is valid (v).
	/// </summary>
	public class CallTestTid : CallBase
	{
		[JsonIgnore]
		public string tid
		{
			set { AddParameter("tid", value); }
		}

		public bool v;

		public CallTestTid()
		{
			command = "/InAppService/TestTid";
		}

		public class Factory : CallCreator<CallTestTid> { }
	}
}
