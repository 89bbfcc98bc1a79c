/*
 * Immutable custom event: a name with optional string parameters, categories and numeric value,
 * each null when omitted.
 */
using System.Collections.Generic;

namespace Zaltanix.Core.Analytics
{
	public class DesignEvent : IEvent
	{
		public readonly string Name;
		public readonly float? Value;
		/// <summary>
		/// The Facebook and AppsFlyer providers return false without sending when this is null.
		/// </summary>
		public readonly IDictionary<string, string> Parameters;
		public readonly IList<string> Categories;

		public DesignEvent(string name, IDictionary<string, string> parameters = null,
			IList<string> categories = null, float? value = null)
		{
			Name = name;
			Parameters = parameters;
			Categories = categories;
			Value = value;
		}
	}
}
