/*
 * Immutable record of a started checkout for one item, with its price and currency.
 */
namespace Zaltanix.Core.Analytics {
	public class CheckoutInitiatedEvent : IEvent {
		public readonly string itemType;
		public readonly string itemId;
		public readonly float price;
		public readonly string currency;
		/// <summary>
		/// The constructor never sets this, so it is always true.
		/// </summary>
		public readonly bool isPaymentInfoAvailable = true;

		public CheckoutInitiatedEvent(string newItemType,
			string newItemId,
			float newPrice,
			string newCurrency) {
			itemType = newItemType;
			itemId = newItemId;
			price = newPrice;
			currency = newCurrency;
		}
	}
}
