/*
 * Forwards analytics events to the GameAnalytics SDK. SendEvent checks the injected settings flag,
 * then tests the event against five event types in turn and hands it to the matching sender, which
 * shapes the fields into one SDK call. Every path returns true, so this class never reports
 * failure; a resource flow it cannot map throws instead.
 */
using GameAnalyticsSDK;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Analytics {
    public sealed class GameAnalyticsProvider : IAnalyticsProvider {

        [Inject]
        private AnalyticsSettings _analyticsSettings;

        public GameAnalyticsProvider()
        {

        }

        public void Initialize()
        {
        }

        public void SetUserId(string userId)
        {
        }

        public void SetCurrencyCode(string currencyCode)
        {

        }

        public void Resume()
        {

        }

        public bool SendEvent(IEvent analyticsEvent)
        {
            // With analytics off, the event is dropped but success is still reported, so callers
            // cannot tell it was skipped.
            if (!_analyticsSettings.areAnalyticsEnabled)
                return true;

            // The first type that matches picks the sender; an event of any other type is ignored
            // and reported as sent.
            var design = analyticsEvent as DesignEvent;
            if (design != null)
                return SendDesignEvent(design);

            var business = analyticsEvent as BusinessEvent;
            if (business != null)
                return SendBusinessEvent(business);

			var resource = analyticsEvent as ResourceEvent;
			if (resource != null)
				return SendResourceEvent (resource);

			var error = analyticsEvent as ErrorEvent;
			if (error != null)
				return SendErrorEvent (error);

            var videoAd = analyticsEvent as VideoAdEvent;
            if (videoAd != null)
                return SendVideoAdEvent(videoAd);

            return true;
		}

		private bool SendErrorEvent(ErrorEvent errorEvent)
		{
			GameAnalytics.NewErrorEvent(ToErrorSeverity(errorEvent.Severity), errorEvent.Message);
			return true;
		}

		private bool SendDesignEvent(DesignEvent designEvent)
		{
            string name = GenerateDesignEventName(designEvent);

			// The value goes out only when the event carries one; otherwise the SDK call without a
			// value is used.
			if (designEvent.Value.HasValue)
			{
				var value = designEvent.Value.Value;
				GameAnalytics.NewDesignEvent(name, value);
			}
			else
			{
				GameAnalytics.NewDesignEvent(name);
			}
			return true;
		}

		private bool SendBusinessEvent(BusinessEvent businessEvent)
		{

			// Price goes out in hundredths, rounded to the nearest: 4.99 becomes 499 even when
			// 4.99*100 is just below 499.
			var cleanPrice = Mathf.RoundToInt(businessEvent.Price*100);
			// Spaces are removed and "&" becomes "And": "Gems & Gold" turns into "Gems&Gold" and
			// then "GemsAndGold".
			var cleanItemId = businessEvent.ItemId.Replace(" ", string.Empty);
			cleanItemId = cleanItemId.Replace("&", "And");
			// Every business event uses the Google Play call, with receipt and signature passed
			// through unchanged.
			GameAnalytics.NewBusinessEventGooglePlay(businessEvent.Currency, cleanPrice, businessEvent.ItemType, cleanItemId, businessEvent.Screen, businessEvent.Receipt, businessEvent.Signature);
			return true;
		}

		private bool SendResourceEvent(ResourceEvent resourceEvent)
		{
			// Throws InvalidCastException for an operation type other than Addition or
			// Substraction, and the exception leaves SendEvent.
			var flow = ToFlowType(resourceEvent.OperationType);

			GameAnalytics.NewResourceEvent (flow, resourceEvent.ResourceType, resourceEvent.ResourceAmount, resourceEvent.ItemType, resourceEvent.ItemId);
			return true;
		}

        /// <summary>
        /// Sent as a design event named by colon-joined parts: the action, the ad provider for Saw,
        /// then "Statistics" for Available, NoVideos and MaxVideos or the zone otherwise, then the
        /// event name. Saw with provider P, zone Z and name N gives "Saw:P:Z:N"; Available with
        /// name N gives "Available:Statistics:N".
        /// </summary>
        private bool SendVideoAdEvent(VideoAdEvent videoAdEvent)
        {
            var design = new System.Text.StringBuilder();
            design.Append(videoAdEvent.action);

            var action = videoAdEvent.action;
            if (action == VideoAdEvent.VIDEO_AD_EVENT_ACTION.Saw)
            {
                design.Append(":").Append(videoAdEvent.adProvider);
            }

            if (action == VideoAdEvent.VIDEO_AD_EVENT_ACTION.Available ||
                action == VideoAdEvent.VIDEO_AD_EVENT_ACTION.NoVideos ||
                action == VideoAdEvent.VIDEO_AD_EVENT_ACTION.MaxVideos)
            {
                design.Append(":").Append("Statistics");

            }
            else
            {
                design.Append(":").Append(videoAdEvent.zone);

            }

            design.Append(":");
            design.Append(videoAdEvent.Name);

            
            GameAnalytics.NewDesignEvent(design.ToString ());

            return true;
        }

		/// <summary>
		/// Each category is followed by a colon and the name comes last: categories "A", "B" with
		/// name "N" give "A:B:N"; null or empty categories give just "N".
		/// </summary>
		private string GenerateDesignEventName(DesignEvent designEvent)
		{
			var name = new System.Text.StringBuilder();
			if (designEvent.Categories != null)
			{
				foreach (string item in designEvent.Categories)
				{
					name.Append(item);
                    name.Append(":");
                }
			}
			name.Append(designEvent.Name);
			return name.ToString();
		}

		private GAResourceFlowType ToFlowType(ResourceEvent.EType type)
		{
			switch (type)
			{
				case ResourceEvent.EType.Addition:
					return GAResourceFlowType.Source;
				case ResourceEvent.EType.Substraction:
					return GAResourceFlowType.Sink;
				default:
					throw new System.InvalidCastException("No defined cast from " + type + " to type GAResourceFlowType");
			}
		}

		private GAErrorSeverity ToErrorSeverity(ErrorEvent.ESeverity severity)
		{
			switch (severity)
			{
				case ErrorEvent.ESeverity.Critical:
					return GAErrorSeverity.Critical;
				case ErrorEvent.ESeverity.Debug:
					return GAErrorSeverity.Debug;
				case ErrorEvent.ESeverity.Error:
					return GAErrorSeverity.Error;
				case ErrorEvent.ESeverity.Info:
					return GAErrorSeverity.Info;
				case ErrorEvent.ESeverity.Warning:
					return GAErrorSeverity.Warning;
				default:
					// Unknown severities fall back to Error instead of throwing, unlike
					// ToFlowType.
					return GAErrorSeverity.Error;
			}
		}

	}
}
