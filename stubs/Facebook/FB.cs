// Stand-in for the Facebook SDK's app events (Facebook.Unity.FB): Init completes at once; records and logs
// each event it is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
  public delegate void InitDelegate();

  public static partial class FB
  {
    /// <summary>What was sent, one line an event, in order.</summary>
    public static readonly List<string> sent = new List<string>();

    public static bool IsInitialized { get; private set; }

    static void Record(string line) { sent.Add(line); Debug.Log("#Facebook# " + line); }

    public static void Init(InitDelegate onInitComplete)
    {
      // Unlike the Facebook SDK, where initialization finishes asynchronously and the callback
      // runs later, this stub marks the SDK initialized and calls the callback before Init
      // returns.
      IsInitialized = true;
      if (onInitComplete != null) onInitComplete();
    }

    public static void ActivateApp() { Record("activate"); }

    public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
    {
      Record("purchase " + logPurchase + " " + currency + Join(parameters));
    }

    public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
    {
      Record("event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + Join(parameters));
    }

    static string Join(Dictionary<string, object> parameters)
    {
      return parameters == null ? "" : " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value).ToArray());
    }

    /// <summary>Forgets the SDK's state (tests start afresh).</summary>
    public static void Reset() { IsInitialized = false; sent.Clear(); }
  }

  public static class AppEventName
  {
    public const string AchievementUnlocked = "fb_mobile_achievement_unlocked";
    public const string CompletedRegistration = "fb_mobile_complete_registration";
    public const string InitiatedCheckout = "fb_mobile_initiated_checkout";
    public const string LevelAchieved = "fb_mobile_level_achieved";
    public const string Rate = "fb_mobile_rate";
    public const string SpentCredits = "fb_mobile_spent_credits";
    public const string TutorialCompletion = "fb_mobile_tutorial_completion";
  }

  public static class AppEventParameterName
  {
    public const string ContentID = "fb_content_id";
    public const string ContentType = "fb_content_type";
    public const string Currency = "fb_currency";
    public const string Description = "fb_description";
    public const string Level = "fb_level";
    public const string MaxRatingValue = "fb_max_rating_value";
    public const string NumItems = "fb_num_items";
    public const string PaymentInfoAvailable = "fb_payment_info_available";
    public const string Success = "fb_success";
  }
}
