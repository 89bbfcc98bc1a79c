/*
 * Sends game analytics events to Facebook App Events through the Facebook Unity SDK. Initialize
 * starts the SDK if needed and activates the app, and Resume re-activates it only once the SDK is
 * initialized. SendEvent dispatches by runtime type to builders that fill a string-to-object
 * parameter dictionary keyed by the SDK's AppEventParameterName constants. Purchases go through
 * FB.LogPurchase and everything else through FB.LogAppEvent, with an optional valueToSum carrying
 * the event's amount.
 */
using System.Collections.Generic;
using System.Linq;
using zaltanix.corebase;
using Facebook.Unity;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Analytics
{
	public sealed class FacebookAnalyticsProvider : IAnalyticsProvider
	{
		////////////////////////////////////////////////////////////
		// PRIVATE VARIABLES ///////////////////////////////////////
		////////////////////////////////////////////////////////////
		[Inject] IGameStaticModel _gameStaticModel;

		[Inject] AnalyticsSettings _analyticsSettings;

		/// <summary>
		/// When the SDK is not yet initialized, FB.Init is started and ActivateApp runs in its
		/// completion callback, so activation happens only after init. Until init completes, Resume
		/// skips activation.
		/// </summary>
		public void Initialize()
		{
			if (FB.IsInitialized) {
				FB.ActivateApp ();
			} else {
				//Handle FB.Init
				FB.Init(() => {
					FB.ActivateApp();
				});
			}
		}
			
		public void SetUserId(string userId) {
		}

		public void SetCurrencyCode(string currencyCode) {
		}
			
		public void Resume()
		{
			if (FB.IsInitialized)
				FB.ActivateApp();
		}

		/// <summary>
		/// Reads the enabled flag itself as well as the controller, and disabled analytics report
		/// success. SocialShare, SocialInvite, Login, OpenedFromPushNotification and ErrorEvent are
		/// not matched below, so they reach the final return true without being logged.
		/// </summary>
		public bool SendEvent(IEvent analyticsEvent)
		{
			if(!_analyticsSettings.areAnalyticsEnabled){
				return true;
			}

			var be = analyticsEvent as BusinessEvent;
			if (be != null)
			{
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
				return SendTutorialCompletionEventEvent(tco);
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

			return true;
		}

		bool SendBusinessEvent(BusinessEvent businessEvent)
		{
			var values = new Dictionary<string, object>();
			// NumItems is fixed at 1. The price goes to LogPurchase as the purchase amount, with
			// the currency passed both as an argument and as a parameter.
			values.Add(AppEventParameterName.NumItems, 1);
			values.Add(AppEventParameterName.ContentType, businessEvent.ItemType);
			values.Add(AppEventParameterName.ContentID, businessEvent.ItemId);
			values.Add(AppEventParameterName.Currency, businessEvent.Currency);

			FB.LogPurchase(businessEvent.Price, businessEvent.Currency, values);

			return true;
		}

		bool SendDesignEvent(DesignEvent designEvent)
		{
			string eventName = designEvent.Name;
			// The event's optional Value becomes valueToSum and stays null when none was given.
			float? valueToSum = designEvent.Value;
			// ToDictionary copies the string values into the object-valued dictionary LogAppEvent
			// takes. The source is a dictionary, so keys never repeat and ToDictionary cannot
			// throw on duplicates. Null parameters return false without logging.
			var dict = designEvent.Parameters != null ? designEvent.Parameters.ToDictionary(p => p.Key, p => (object)p.Value) : null;

			if (dict == null) {
				return false;
			}

			FB.LogAppEvent(eventName, valueToSum, dict);
			return true;
		}

		bool SendResourceEvent(ResourceEvent resourceEvent)
		{
			var resourceStaticModel = _gameStaticModel.GetResource(resourceEvent.ResourceType);
			// Same filter as AppsFlyer. Example: spending 30 of a premium resource logs
			// SpentCredits with valueToSum 30, while an Addition returns true unlogged.
			if (resourceStaticModel == null || !resourceStaticModel.premium || resourceEvent.OperationType != ResourceEvent.EType.Substraction) return true;

			string eventName = AppEventName.SpentCredits;
			float valueToSum = resourceEvent.ResourceAmount;
			var dict = new Dictionary<string, object>();
			dict.Add(AppEventParameterName.ContentType, resourceEvent.ItemType);
			dict.Add(AppEventParameterName.ContentID, resourceEvent.ItemId);
			
			FB.LogAppEvent(eventName, valueToSum, dict);
			return true;
		}

		bool SendLevelAchievedEvent(LevelAchievedEvent levelAchievedEvent) {
			string eventName = AppEventName.LevelAchieved;
			var dict = new Dictionary<string, object>();
			// Only the level is sent; the event's score is not used by this provider.
			dict.Add(AppEventParameterName.Level, levelAchievedEvent.level);
			FB.LogAppEvent(eventName, null, dict);
			return true;
		}

		bool SendCompleteRegistrationEvent(CompleteRegistrationEvent completeRegistrationEvent) {
			string eventName = AppEventName.CompletedRegistration;
            // Logged with neither valueToSum nor parameters.
            FB.LogAppEvent(eventName);
			return true;
		}

		bool SendTutorialCompletionEventEvent(TutorialCompletionEvent tutorialCompletionEvent) {
			string eventName = AppEventName.TutorialCompletion;
			var dict = new Dictionary<string, object>();
			// The bool is sent as 1 or 0, and TutorialCompletionEvent always yields 1.
			dict.Add(AppEventParameterName.Success, tutorialCompletionEvent.success ? 1 : 0);
			dict.Add(AppEventParameterName.ContentID, tutorialCompletionEvent.tutorialId);
			FB.LogAppEvent(eventName, null, dict);
			return true;
		}

		bool SendCheckoutInitiatedEvent(CheckoutInitiatedEvent checkoutInitiatedEvent) {
			string eventName = AppEventName.InitiatedCheckout;
			float valueToSum = checkoutInitiatedEvent.price;
			var dict = new Dictionary<string, object>();
			dict.Add(AppEventParameterName.NumItems, 1);
			dict.Add(AppEventParameterName.ContentType, checkoutInitiatedEvent.itemType);
			dict.Add(AppEventParameterName.ContentID, checkoutInitiatedEvent.itemId);
			dict.Add(AppEventParameterName.Currency, checkoutInitiatedEvent.currency);
			// Sent as 1 or 0 like the tutorial flag, and always 1 because the event never changes
			// it.
			dict.Add(AppEventParameterName.PaymentInfoAvailable, checkoutInitiatedEvent.isPaymentInfoAvailable ? 1 : 0);
			FB.LogAppEvent(eventName, valueToSum, dict);
			return true;
		}

		bool SendRateEvent(RateEvent rateEvent) {
			string eventName = AppEventName.Rate;
			// The rating itself is the summed value, and the maximum rating travels as a
			// parameter.
			float valueToSum = rateEvent.ratingValue;
			var dict = new Dictionary<string, object>();
			dict.Add(AppEventParameterName.ContentType, rateEvent.contentType);
			dict.Add(AppEventParameterName.ContentID, rateEvent.contentId);
			dict.Add(AppEventParameterName.MaxRatingValue, rateEvent.maxRatingValue);
			FB.LogAppEvent(eventName, valueToSum, dict);
			return true;
		}

		bool SendAchievementUnlockedEvent(AchievementUnlockedEvent achievementUnlockedEvent) {
			string eventName = AppEventName.AchievementUnlocked;
			var dict = new Dictionary<string, object>();
			// The description is passed through with no valueToSum.
			dict.Add(AppEventParameterName.Description, achievementUnlockedEvent.description);
			FB.LogAppEvent(eventName, null, dict);
			return true;
		}
	}
}
