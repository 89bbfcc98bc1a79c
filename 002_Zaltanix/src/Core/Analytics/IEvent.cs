namespace Zaltanix.Core.Analytics
{
	/// <summary>
	/// An analytics event; each provider picks the kinds it reports by type.
	/// </summary>
	public interface IEvent
	{
	}
}
