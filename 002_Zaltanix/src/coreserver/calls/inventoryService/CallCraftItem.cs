/*
 * Builds a craft request for the inventory service. Each write-only property adds one named string
 * parameter to the call, and the command sets the server path the web engine posts to.
 */
using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.inventoryService
{
	/// <summary>
	/// Crafts an item into an inventory.
	/// </summary>
	public class CallCraftItem : CallBase
	{
		[JsonIgnore]
		public int Time
		{
			// The int is sent as its decimal text.
			set { AddParameter("Time", value.ToString()); }
		}

		[JsonIgnore]
		public string StaticItemId
		{
			set { AddParameter("StaticItemId", value); }
		}

		[JsonIgnore]
		public string DynamicItemId
		{
			set { AddParameter("DynamicItemId", value); }
		}

		[JsonIgnore]
		public string TargetInventory
		{
			set { AddParameter("TargetInventory", value); }
		}

		public CallCraftItem()
		{
			command = "/InventoryService/CraftItem";
		}

		public class Factory : CallCreator<CallCraftItem> { }
	}
}
