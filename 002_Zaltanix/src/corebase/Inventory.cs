using Zenject;
using Zaltanix.Core.Game.Base.Warehouses;

namespace zaltanix.corebase
{
	/// <summary>
	/// An inventory the player owns: its slots are those of its saved state (the same object the
	/// dynamic model holds), each naming an item found in the item warehouse. Its size is the
	/// template's size at the inventory's level.
	/// </summary>
	public class Inventory
	{
		[Inject]
		private IWarehouse<Item> _items;

		public InventoryStaticModel Template { get; private set; }
		public InventoryDynamicModel Data { get; private set; }

		public void Init(InventoryStaticModel template, InventoryDynamicModel data)
		{
			Template = template;
			Data = data;
		}

		public string Id
		{
			get { return Data.id; }
		}

		public int Size
		{
			get { return Template.size[System.Math.Min(Data.level, Template.size.Length - 1)]; }
		}

		public Item GetitemByTemplate(string templateId)
		{
			foreach (Slot slot in Data.slots)
			{
				Item item = _items.Find(slot.itemId);
				if (item != null && item.TemplateId == templateId)
					return item;
			}
			return null;
		}

		public Item GetItemBySlotPosition(int position)
		{
			Slot slot = Data.GetSlotByPosition(position);
			if (slot == Slot.NullSlot)
				return null;
			return _items.Find(slot.itemId);
		}

		/// <summary>
		/// -1 when the item is not in this inventory.
		/// </summary>
		public int GetSlotPostion(Item item)
		{
			return Data.GetSlotByItemId(item.Id).position;
		}

		public bool CanStoreItem(Item item)
		{
			return FirstFreePosition() >= 0;
		}

		public void AddItem(Item item)
		{
			AddItemAtSlot(FirstFreePosition(), item);
		}

		/// <summary>
		/// A null item empties the slot.
		/// </summary>
		public void AddItemAtSlot(int slot, Item item)
		{
			Data.SetOrRemoveSlot(slot, item == null ? null : item.Id);
			if (item != null)
				item.Data.inventory = Id;
		}

		public void Remove(Item item)
		{
			Data.RemoveSlot(Data.GetSlotByItemId(item.Id));
		}

		public void Remove(Slot slot)
		{
			Data.RemoveSlot(slot);
		}

		public void RemoveSlot(int position)
		{
			Data.RemoveSlot(position);
		}

		public void SetOrRemoveSlot(int position, string itemId)
		{
			Data.SetOrRemoveSlot(position, itemId);
		}

		private int FirstFreePosition()
		{
			for (int position = 0; position < Size; position++)
			{
				if (Data.GetSlotByPosition(position) == Slot.NullSlot)
					return position;
			}
			return -1;
		}
	}
}
