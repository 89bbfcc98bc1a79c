namespace zaltanix.corebase
{
	/// <summary>
	/// An item template of the catalog: what crafting or improving it takes (materials by template
	/// id with their amounts, and a cost in a resource).
	/// </summary>
	public class ItemStaticModel
	{
		public string id;
		public string crafting_currency;
		public int crafting_cost;
		public string[] crafting_materials;
		public int[] crafting_amount;

		public string[] CraftingMaterials
		{
			get { return crafting_materials; }
		}

		public int[] CraftingAmount
		{
			get { return crafting_amount; }
		}
	}
}
