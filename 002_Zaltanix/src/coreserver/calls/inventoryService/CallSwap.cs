/*
 * Builds a request that exchanges the items of two slots within the single inventory
 * SourceInventoryId. Unlike the move request, no target inventory is sent.
 */
using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.inventoryService
{
	/// <summary>
	/// Swaps the items of two slots of one inventory.
	/// </summary>
	public class CallSwap : CallBase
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
		public string TargetSlotID
		{
			set { AddParameter("TargetSlotID", value); }
		}

		public CallSwap()
		{
			command = "/InventoryService/Swap";
		}

		public class Factory : CallCreator<CallSwap> { }
	}
}
