// Stand-in for the AppsFlyer SDK (the global AppsFlyer class): keeps its settings; records and logs each
// event it is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class AppsFlyer
{
  /// <summary>What was sent, one line an event, in order.</summary>
  public static readonly List<string> sent = new List<string>();

  public static string appsFlyerKey, appId, customerUserId, currencyCode;

  static void Record(string line) { sent.Add(line); Debug.Log("#AppsFlyer# " + line); }

  public static void setAppsFlyerKey(string key) { appsFlyerKey = key; }
  public static void setAppID(string id) { appId = id; }
  public static void setIsDebug(bool debug) { }
  public static void setIsSandbox(bool sandbox) { }
  public static void getConversionData() { }
  public static void createValidateInAppListener(string objectName, string callbackMethod, string callbackFailedMethod) { }
  public static void setCustomerUserID(string id) { customerUserId = id; }
  public static void setCurrencyCode(string code) { currencyCode = code; }
  public static void trackAppLaunch() { Record("launch " + customerUserId); }

  public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
  {
    Record(eventName + " " + string.Join(",", eventValues.Select(p => p.Key + "=" + p.Value).ToArray()));
  }
}
