using System.Collections.Generic;

namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// The base of every server call: a command and its parameters.
	/// </summary>
	public abstract class CallBase
	{
		public string command;

		protected Dictionary<string, object> callParameters = new Dictionary<string, object>();
	}
}
