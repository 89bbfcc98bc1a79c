/*
 * Builds a request that takes Quantity units of ItemId out of SourceInventoryId. Each write-only
 * property adds its string parameter, with the ints sent as decimal text.
 */
using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.inventoryService
{
	/// <summary>
	/// Removes a quantity of an item from an inventory.
	/// </summary>
	public class CallRemove : CallBase
	{
		[JsonIgnore]
		public int Time
		{
			set { AddParameter("Time", value.ToString()); }
		}

		[JsonIgnore]
		public string SourceInventoryId
		{
			set { AddParameter("SourceInventoryId", value); }
		}

		[JsonIgnore]
		public string ItemId
		{
			set { AddParameter("ItemId", value); }
		}

		[JsonIgnore]
		public int Quantity
		{
			// The value is passed on unchecked, so zero or a negative count reaches the server as
			// written.
			set { AddParameter("Quantity", value.ToString()); }
		}

		public CallRemove()
		{
			command = "/InventoryService/Remove";
		}

		public class Factory : CallCreator<CallRemove> { }
	}
}
