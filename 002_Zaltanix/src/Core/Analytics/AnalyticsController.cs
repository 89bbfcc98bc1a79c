/*
 * Fans each analytics call out to the three injected providers, so callers hold one
 * IAnalyticsProvider while GameAnalytics, Facebook and AppsFlyer each receive it in turn.
 * Initialize, SetUserId, SetCurrencyCode and Resume forward in that fixed order. SendEvent adds a
 * global enabled check and keeps DesignEvent away from two of the providers.
 */
using UnityEngine;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zenject;

namespace Zaltanix.Core.Analytics
{
	public class AnalyticsController : IAnalyticsProvider
	{
		/////////////////////////////////////////////////////////////
		// INJECTS & PROPERTIES //////
		/////////////////////////////////////////////////////////////
		[Inject] AnalyticsSettings _analyticsSettings;

		[Inject]
		public GameAnalyticsProvider GameAnalytics { get; private set; }

		[Inject]
		public FacebookAnalyticsProvider FacebookAnalytics { get; private set; }

		[Inject]
		public AppsFlyerAnalyticsProvider AppsFlyerAnalytics { get; private set; }

		public virtual void Initialize()
		{
			GameAnalytics.Initialize();
			FacebookAnalytics.Initialize();
			AppsFlyerAnalytics.Initialize();
		}

		public void SetUserId(string userId)
		{
			GameAnalytics.SetUserId(userId);
			FacebookAnalytics.SetUserId(userId);
			AppsFlyerAnalytics.SetUserId(userId);
		}

		public void SetCurrencyCode(string currencyCode)
		{
			GameAnalytics.SetCurrencyCode(currencyCode);
			FacebookAnalytics.SetCurrencyCode(currencyCode);
			AppsFlyerAnalytics.SetCurrencyCode(currencyCode);
		}

		public virtual void Resume()
		{
			GameAnalytics.Resume();
			FacebookAnalytics.Resume();
			AppsFlyerAnalytics.Resume();
		}

		/// <summary>
		/// Every provider is still tried after an earlier one fails. The result is false if any
		/// attempted send reported false. It is true when analytics are disabled, since nothing is
		/// attempted.
		/// </summary>
		public virtual bool SendEvent(IEvent analyticsEvent)
		{
			if(!_analyticsSettings.areAnalyticsEnabled){
				return true;
			}

			bool result = true;

			if (!GameAnalytics.SendEvent(analyticsEvent))
			{
				result = false;
			}

			// DesignEvent shouldn't be sent to Facebook.
			if (!(analyticsEvent is DesignEvent) && !FacebookAnalytics.SendEvent(analyticsEvent))
			{
				result = false;
			}

			// Like the check above, this keeps DesignEvent away from AppsFlyer too, so design
			// events reach only GameAnalytics.
			if (!(analyticsEvent is DesignEvent) && !AppsFlyerAnalytics.SendEvent(analyticsEvent))
			{
				result = false;
			}

			return result;
		}
	}
}
