/*
 * Inventory template data: owner flag, size values, upgrade resource and costs, and slot groups.
 */
namespace zaltanix.corebase
{	
	public class InventoryStaticModel
	{
		public string id;
		
		public bool affect_owner;

		public int[] size;

		public string upgrade_resource;

		public int[] upgrade_cost;

		public string[] slot_groups;
		
		public InventoryStaticModel()
		{
		}
	}
}
