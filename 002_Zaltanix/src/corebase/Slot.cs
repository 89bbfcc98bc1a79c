/*
 * Inventory slot pairing a position with an item id; the shared NullSlot, with position -1 and an
 * empty id, marks an absent slot.
 */
using Newtonsoft.Json;

namespace zaltanix.corebase
{
	public class Slot
	{
		public static readonly Slot NullSlot = new Slot(-1, string.Empty);

		[JsonProperty]
		public int	position;

		[JsonProperty]
		public string itemId;

		public Slot () : this(-1, string.Empty)
		{
		}
		
		/// <summary>
		/// JsonConstructor lets Json.NET call this internal constructor when deserializing.
		/// </summary>
		[JsonConstructor]
		internal Slot(int position, string itemId)
		{
			this.position = position;
			this.itemId = itemId;
		}
	}
}
