/*
 * Keeps slots in a dictionary keyed by position, and serializes them through the slots list
 * property. Lookups that find nothing return the shared Slot.NullSlot instead of null. Callers
 * compare the result with NullSlot by reference.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace zaltanix.corebase
{
	/// <summary>
	/// Dynamic model representing inventory modifications that can be saved and loaded from storage. 
	/// </summary>
	public class InventoryDynamicModel
	{
		public string id;
		public string templateId;
		public int level;

		/// <summary>
		/// Keyed by position, so each position holds at most one slot.
		/// </summary>
		internal Dictionary<int, Slot> _slots = new Dictionary<int, Slot>();
		/// <summary>
		/// Replace makes Json.NET assign a fresh list through the setter instead of adding to the
		/// copy the getter returns.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public List<Slot> slots {
			// A new list is built on each read, so changes to it never reach _slots.
			get { return new List<Slot>(_slots.Values); }
			set {
				_slots.Clear ();
				// Dictionary.Add throws if two slots in the incoming list share a position.
				foreach (Slot s in value)
					_slots.Add(s.position, s);
			}
		}
			
		public Slot GetSlotByPosition (int position)
		{
			Slot res = null;
			if (_slots.TryGetValue(position, out res))
				return res;
			else
				return Slot.NullSlot;
		}

		public Slot GetSlotByItemId (string itemId)
		{
			// Linear scan that returns the first match in dictionary order.
			foreach (Slot s in _slots.Values)
				if (s.itemId == itemId)
					return s;

			return Slot.NullSlot;
		}

		public void SetSlot (int position, string itemId)
		{
			Slot s = GetSlotByPosition (position);
			// A reference check against NullSlot tells "no slot here" apart from an existing slot,
			// which is then updated in place.
			if (s == Slot.NullSlot) {
				s = new Slot ();
				s.position = position;
				_slots.Add (position, s);
			}
			s.itemId = itemId;
		}

		public void RemoveSlot (Slot slot)
		{
			RemoveSlot(slot.position);
		}

		public void RemoveSlot (int position)
		{
			// Removing an unknown position does nothing.
			if (_slots.ContainsKey(position))
				_slots.Remove(position);
		}

		public void SetOrRemoveSlot (int position, string itemId)
		{
			// A null or empty item id clears the position instead of storing an empty slot.
			if (string.IsNullOrEmpty(itemId))
				RemoveSlot (position);
			else
				SetSlot (position, itemId);
		}

		public int Count()
		{
			return _slots.Count;
		}
	}
}
