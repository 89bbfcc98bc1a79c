/*
 * Immutable record of a resource amount added to or subtracted from an item's resource type.
 */
namespace Zaltanix.Core.Analytics
{
	public class ResourceEvent : IEvent
	{
		public enum EType
		{
			Addition,
			/// <summary>
			/// The Facebook and AppsFlyer providers forward only Substraction of a premium
			/// resource; Addition is dropped.
			/// </summary>
			Substraction
		};

		public readonly EType OperationType;
		public readonly string ItemType;
		public readonly string ItemId;
		public readonly int ResourceAmount;
		public readonly string ResourceType;

		public ResourceEvent(EType eType, string itemType, string itemId, int resourceAmount,
			string resourceType)
		{
			OperationType = eType;
			ItemType = itemType;
			ItemId = itemId;
			ResourceAmount = resourceAmount;
			ResourceType = resourceType;
		}
	}
}
