namespace zaltanix.corebase
{
	/// <summary>
	/// An item the player owns: its template and its saved state. Quantity and level are read and
	/// written on the saved state itself.
	/// </summary>
	public class Item
	{
		public ItemStaticModel Template { get; private set; }
		public ItemDynamicModel Data { get; private set; }

		public void Init(ItemStaticModel template, ItemDynamicModel data)
		{
			Template = template;
			Data = data;
		}

		public string Id
		{
			get { return Data.id; }
		}

		public string TemplateId
		{
			get { return Data.templateId; }
		}

		public int Level
		{
			get { return Data.level; }
		}

		public int Quantity
		{
			get { return Data.quantity; }
			set { Data.quantity = value; }
		}

		public void LevelUp()
		{
			Data.level++;
		}

		public string GetCraftingCurrency()
		{
			return Template.crafting_currency;
		}

		public int GetCraftingCost()
		{
			return Template.crafting_cost;
		}
	}
}
