namespace Zaltanix.Core.Analytics
{
	/// <summary>
	/// An analytics service: AnalyticsController fans out to the three SDK providers.
	/// </summary>
	public interface IAnalyticsProvider
	{
		void Initialize();

		void SetUserId(string userId);

		void SetCurrencyCode(string currencyCode);

		void Resume();

		/// <summary>
		/// False when the event could not be sent.
		/// </summary>
		bool SendEvent(IEvent analyticsEvent);
	}
}
