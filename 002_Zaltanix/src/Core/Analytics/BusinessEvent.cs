/*
 * Immutable record of a real-money purchase: item type and ID, price with its currency code, the
 * screen it came from, and an optional store receipt and signature that stay null when omitted.
 */
namespace Zaltanix.Core.Analytics
{
	public class BusinessEvent : IEvent
	{
		public readonly string ItemType;
		public readonly string ItemId;
		public readonly float Price;
		public readonly string Currency;
		public readonly string Screen;
		public readonly string Receipt;
		public readonly string Signature;

		public BusinessEvent(
			string itemType,
			string itemId,
			float price,
			string currency,
			string screen,
			string receipt = null,
			string signature = null
		) {
			ItemType = itemType;
			ItemId = itemId;
			Price = price;
			Currency = currency;
			Screen = screen;
			Receipt = receipt;
			Signature = signature;
		}
	}
}
