/*
 * Translates game analytics events into AppsFlyer rich events. SendEvent matches the event's
 * runtime type against a fixed list and hands it to one builder, which fills a string-to-string
 * dictionary of AppsFlyer parameter names and calls AppsFlyer.trackRichEvent. Initialize must run
 * first to set the app key and, through the UNITY_ANDROID conditional method, the Android app ID
 * and in-app validation listener. SetUserId both sets the customer user ID and tracks the app
 * launch, so the launch is reported only once a user ID is supplied. Every builder except the
 * design-event one reports true.
 */
using Zaltanix.Analytics.Settings;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.corebase;
using zaltanix.kernel;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Analytics
{
	public class AppsFlyerAnalyticsProvider : IAnalyticsProvider {
		[Inject] AppsFlyerSettings _appsflyerSettings;
		[Inject] AnalyticsSettings _analyticsSettings;
		[Inject] zaltanix.kernel.Kernel _kernel;
		[Inject] IGameStaticModel _gameStaticModel;

		public void Initialize() {
			AppsFlyer.setAppsFlyerKey(_appsflyerSettings.AppKey);
			SetupAndroid();
		}

		[Conditional("UNITY_EDITOR")]
		void SetupEditor() {
			AppsFlyer.setIsDebug(true);
			AppsFlyer.setIsSandbox(true);
		}

		/// <summary>
		/// Because of the Conditional attribute, the call in Initialize is removed when
		/// UNITY_ANDROID is not defined, so on other platforms no app ID is set there.
		/// </summary>
		[Conditional("UNITY_ANDROID")]
		void SetupAndroid() {
			AppsFlyer.setAppID(_appsflyerSettings.AndroidId);
			// The three strings name the callback object and its success and failure methods. They
			// are matched by name, so they must stay in step with that handler.
			AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "OnInAppBillingSuccess", "OnInAppBillingFailure");
		}

		[Conditional("UNITY_IOS")]
		void SetupiOS() {
			AppsFlyer.setAppID(_appsflyerSettings.AppleId);
			AppsFlyer.getConversionData();
		}

		public void SetUserId(string userId) {
			AppsFlyer.setCustomerUserID(userId);

			// Tracking the launch after the customer ID is set ties the launch to that user. Each
			// further SetUserId call tracks another launch.
			AppsFlyer.trackAppLaunch();
		}

		public void SetCurrencyCode(string currencyCode) {
			AppsFlyer.setCurrencyCode(currencyCode);
		}

		public void Resume() {
		}

		/// <summary>
		/// Checks the enabled flag itself, so calling this provider directly still honors the
		/// settings. Disabled analytics count as success.
		/// </summary>
		public bool SendEvent(IEvent analyticsEvent) {
			if(!_analyticsSettings.areAnalyticsEnabled){
				return true;
			}

			// Each type test hands the event to its builder. An event of a type not listed, such
			// as ErrorEvent or VideoAdEvent, reaches the final return true without being sent.
			var be = analyticsEvent as BusinessEvent;
			if (be != null) {
				return SendBusinessEvent(be);
			}

			var de = analyticsEvent as DesignEvent;
			if (de != null) {
				return SendDesignEvent(de);
			}

			var re = analyticsEvent as ResourceEvent;
			if (re != null) {
				return SendResourceEvent(re);
			}

			var lae = analyticsEvent as LevelAchievedEvent;
			if (lae != null) {
				return SendLevelAchievedEvent(lae);
			}

			var cre = analyticsEvent as CompleteRegistrationEvent;
			if (cre != null) {
				return SendCompleteRegistrationEvent(cre);
			}

			var tco = analyticsEvent as TutorialCompletionEvent;
			if (tco != null) {
				return SendTutorialCompletionEvent(tco);
			}

			var co = analyticsEvent as CheckoutInitiatedEvent;
			if (co != null) {
				SendCheckoutInitiatedEvent(co);
			}

			var rat = analyticsEvent as RateEvent;
			if (rat != null) {
				return SendRateEvent(rat);
			}

			var aue = analyticsEvent as AchievementUnlockedEvent;
			if (aue != null) {
				return SendAchievementUnlockedEvent(aue);
			}

			var sse = analyticsEvent as SocialShareEvent;
			if (sse != null) {
				return SendSocialShareEvent(sse);
			}

			var sie = analyticsEvent as SocialInviteEvent;
			if (sie != null) {
				return SendSocialInviteEvent(sie);
			}

			var le = analyticsEvent as LoginEvent;
			if (le != null) {
				return SendLoginEvent(le);
			}

			var opnpn = analyticsEvent as OpenedFromPushNotificationEvent;
			if (opnpn != null) {
				return SendOpenedFromPushNotificationEvent(opnpn);
			}

			return true;
		}

		bool SendBusinessEvent(BusinessEvent businessEvent)
		{
			var eventName = "af_purchase";
			var values = new Dictionary<string, string>();
			values.Add("af_content_type", businessEvent.ItemType);
			values.Add("af_content_id", businessEvent.ItemId);
			values.Add("af_currency", businessEvent.Currency);
			// Quantity is fixed at "1": each BusinessEvent stands for a single item.
			values.Add("af_quantity", "1");
			// Invariant culture keeps the decimal point fixed. For example, a price of 4.99
			// becomes "4.99" even on a device whose culture writes "4,99".
			values.Add("af_revenue", businessEvent.Price.ToString(System.Globalization.CultureInfo.InvariantCulture));
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendDesignEvent(DesignEvent designEvent) {
			// The name is converted with the ToDashSeparated extension before use as the AppsFlyer
			// event name.
			var eventName = designEvent.Name.ToDashSeparated();
			// Copies the parameters into a new Dictionary for AppsFlyer. Null parameters make the
			// send return false with nothing tracked.
			var values = designEvent.Parameters != null ? new Dictionary<string, string>(designEvent.Parameters) : null;

			if(values == null){
				return false;
			}
				
			AppsFlyer.trackRichEvent (eventName, values);
			return true;
		}

		bool SendResourceEvent(ResourceEvent resourceEvent) {
			var resourceStaticModel = _gameStaticModel.GetResource(resourceEvent.ResourceType);
			// Only spending of a premium resource is reported. An unknown resource type, a
			// non-premium one or an Addition returns true without tracking. Example: subtracting
			// 50 of a premium resource sends af_spent_credits with af_price "50".
			if (resourceStaticModel == null || !resourceStaticModel.premium || resourceEvent.OperationType != ResourceEvent.EType.Substraction) return true;

			var eventName = "af_spent_credits";
			var values = new Dictionary<string, string>();
			values.Add("af_price", resourceEvent.ResourceAmount.ToString());
			values.Add("af_content_type", resourceEvent.ItemType);
			values.Add("af_content_id", resourceEvent.ItemId);
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendLevelAchievedEvent(LevelAchievedEvent levelAchievedEvent) {
			var eventName = "af_level_achieved";
			var values = new Dictionary<string, string>();
			values.Add("af_level", levelAchievedEvent.level.ToString());
			// score defaults to 0 in LevelAchievedEvent, so "0" is sent when no score was given.
			values.Add("af_score", levelAchievedEvent.score.ToString());
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendCompleteRegistrationEvent(CompleteRegistrationEvent completeRegistrationEvent) {
			var eventName = "af_complete_registration";
			var values = new Dictionary<string, string>();
			// An empty dictionary: this event carries only its name, no parameters.
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendTutorialCompletionEvent(TutorialCompletionEvent tutorialCompletionEvent) {
			var eventName = "af_tutorial_completion";
			var values = new Dictionary<string, string>();
			// success is always true in TutorialCompletionEvent, and bool.ToString gives "True"
			// here. The Facebook provider sends 1 for the same field.
			values.Add("af_success", tutorialCompletionEvent.success.ToString());
			values.Add("af_content_id", tutorialCompletionEvent.tutorialId);
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendCheckoutInitiatedEvent(CheckoutInitiatedEvent checkoutInitiatedEvent) {
			var eventName = "af_initiated_checkout";
			var values = new Dictionary<string, string>();
			values.Add("af_content_type", checkoutInitiatedEvent.itemType);
			values.Add("af_content_id", checkoutInitiatedEvent.itemId);
			values.Add("af_currency", checkoutInitiatedEvent.currency);
			values.Add("af_quantity", "1");
			// Formatted with invariant culture for the same reason as the purchase revenue.
			values.Add("af_revenue", checkoutInitiatedEvent.price.ToString(System.Globalization.CultureInfo.InvariantCulture));
			// isPaymentInfoAvailable is always true, so this is always "True".
			values.Add("af_payment_info_available", checkoutInitiatedEvent.isPaymentInfoAvailable.ToString());
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendRateEvent(RateEvent rateEvent) {
			var eventName = "af_rate";
			var values = new Dictionary<string, string>();
			// With RateEvent defaults this sends rating "5" with max rating "5", and content ID
			// and type both "APP_RATE".
			values.Add("af_rating_value", rateEvent.ratingValue.ToString());
			values.Add("af_content_type", rateEvent.contentType);
			values.Add("af_content_id", rateEvent.contentId);
			values.Add("af_max_rating_value", rateEvent.maxRatingValue.ToString());
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendAchievementUnlockedEvent(AchievementUnlockedEvent achievementUnlockedEvent) {
			var eventName = "af_achievement_unlocked";
			var values = new Dictionary<string, string>();
			// The description is passed through as given. The same single-key shape is used for
			// share and invite below.
			values.Add("af_description", achievementUnlockedEvent.description);
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendSocialShareEvent(SocialShareEvent socialShareEvent) {
			var eventName = "af_share";
			var values = new Dictionary<string, string>();
			values.Add("af_description", socialShareEvent.description);
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendSocialInviteEvent(SocialInviteEvent socialInviteEvent) {
			var eventName = "af_invite";
			var values = new Dictionary<string, string>();
			values.Add("af_description", socialInviteEvent.description);
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendLoginEvent(LoginEvent loginEvent) {
			var eventName = "af_login";
			var values = new Dictionary<string, string>();
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}

		bool SendOpenedFromPushNotificationEvent(OpenedFromPushNotificationEvent openedFromPushNotificationEvent) {
			var eventName = "af_opened_from_push_notification";
			var values = new Dictionary<string, string>();
			// Like registration and login, only the event name is tracked.
			AppsFlyer.trackRichEvent (eventName, values);

			return true;
		}
	}
}
