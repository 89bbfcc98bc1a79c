/*
 * Builds a request that moves an item between two slots, possibly across inventories. Each
 * write-only property adds its string parameter, with Time sent as decimal text.
 */
using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.inventoryService
{
	/// <summary>
	/// Moves an item from one slot to another, maybe in another inventory.
	/// </summary>
	public class CallMove : CallBase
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
		public string SoruceSlotID
		{
			// Sets the SourceSlotID parameter, the counterpart of TargetSlotID.
			set { AddParameter("SourceSlotID", value); }
		}

		[JsonIgnore]
		public string TargetInventoryId
		{
			set { AddParameter("TargetInventoryId", value); }
		}

		[JsonIgnore]
		public string TargetSlotID
		{
			// The target slot may belong to TargetInventoryId rather than the source inventory.
			set { AddParameter("TargetSlotID", value); }
		}

		public CallMove()
		{
			command = "/InventoryService/Move";
		}

		public class Factory : CallCreator<CallMove> { }
	}
}
