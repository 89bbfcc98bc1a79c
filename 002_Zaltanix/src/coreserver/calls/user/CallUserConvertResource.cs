/*
 * Builds a conversion request: amount is sent as decimal text and resource as its id, and each is
 * added as one parameter by its write-only property.
 */
using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.user
{
	/// <summary>
	/// Converts premium into an amount of a resource.
	/// </summary>
	public class CallUserConvertResource : CallBase
	{
		[JsonIgnore]
		public int amount
		{
			set { AddParameter("amount", value.ToString()); }
		}

		[JsonIgnore]
		public string resource
		{
			set { AddParameter("resource", value); }
		}

		public CallUserConvertResource()
		{
			command = "/UserService/ConvertResource";
		}

		public class Factory : CallCreator<CallUserConvertResource> { }
	}
}
