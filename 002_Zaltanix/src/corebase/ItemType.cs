namespace zaltanix.corebase
{	
	/// <summary>
	/// String-named pseudo-enum of item types; the trailing comments give the transfer rule for
	/// each value.
	/// </summary>
	public class ItemType : Zaltanix.Lang.EnumBaseType
	{
		public ItemType(string name) : base(name) {}

		public static readonly ItemType NONE = new ItemType("NONE"); 

		public static readonly ItemType ITEM = new ItemType("ITEM"); // ITEM : Default type of item. Can be transferred to owner.

		public static readonly ItemType CRAFTING = new ItemType("CRAFTING"); // CRAFTING : Not transferable to owner. Only used to craft other items

		public static readonly ItemType PETFRAGMENT = new ItemType("PETFRAGMENT"); // PETFRAGMENT : Not intended to be transferred

		public static readonly ItemType SLOTITEM = new ItemType("SLOTITEM"); // SLOTITEM : Item to be used only into slots

		public static readonly ItemType CHEST = new ItemType("CHEST");
	}
}
