using Newtonsoft.Json;

namespace zaltanix.corebase
{
	/// <summary>
	/// Class describind an item dynamic model
	/// </summary>
	public class ItemDynamicModel
	{
		/// <summary>
		/// Saved per-item state; the empty constructor lets serializers create instances.
		/// </summary>
		public string id;
		public string templateId;
		public int level;
		public int quantity;
		public string[] stats_modified;
		public string[] stats_modified_values;
		public string inventory;

		public ItemDynamicModel() {}
	}
}
