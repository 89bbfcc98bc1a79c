/*
 * Builds a level-up request: Time and DynamicItemId are write-only, and each adds its string
 * parameter, so the item is named only by its dynamic id.
 */
using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.inventoryService
{
	/// <summary>
	/// Levels an item up.
	/// </summary>
	public class CallImproveItem : CallBase
	{
		[JsonIgnore]
		public int Time
		{
			set { AddParameter("Time", value.ToString()); }
		}

		[JsonIgnore]
		public string DynamicItemId
		{
			set { AddParameter("DynamicItemId", value); }
		}

		public CallImproveItem()
		{
			command = "/InventoryService/ImproveItem";
		}

		public class Factory : CallCreator<CallImproveItem> { }
	}
}
