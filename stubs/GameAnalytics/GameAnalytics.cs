// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): records and logs each event it is sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
  public enum GAResourceFlowType { Source = 1, Sink = 2 }

  public enum GAErrorSeverity { Debug = 1, Info = 2, Warning = 3, Error = 4, Critical = 5 }

  public static partial class GameAnalytics
  {
    /// <summary>What was sent, one line an event, in order.</summary>
    public static readonly List<string> sent = new List<string>();

    static void Record(string line) { sent.Add(line); Debug.Log("#GameAnalytics# " + line); }

    public static void NewDesignEvent(string eventName) { Record("design " + eventName); }
    public static void NewDesignEvent(string eventName, float eventValue) { Record("design " + eventName + " " + eventValue); }
    public static void NewErrorEvent(GAErrorSeverity severity, string message) { Record("error " + severity + " " + message); }
    public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
    {
      Record("resource " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
    }
    public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
    {
      // The receipt and signature are ignored here, whereas GameAnalytics passes them on with the
      // business event.
      Record("business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
    }
  }
}
