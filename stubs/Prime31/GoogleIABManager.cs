// Stand-in for Prime31's Google Play billing events (GoogleIABManager), raised by the GoogleIAB stand-in.
using System;
using System.Collections.Generic;

namespace Prime31
{
  public static partial class GoogleIABManager
  {
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    /// <summary>
    /// Unlike the other events, this file has no helper that raises it.
    /// </summary>
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;

    internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
    internal static void BillingNotSupported(string error) { if (billingNotSupportedEvent != null) billingNotSupportedEvent(error); }
    internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }
    internal static void PurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
    internal static void PurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }

    internal static void Clear()
    {
      billingSupportedEvent = null; billingNotSupportedEvent = null; queryInventorySucceededEvent = null;
      queryInventoryFailedEvent = null; purchaseSucceededEvent = null; purchaseFailedEvent = null;
    }
  }

  public class GoogleSkuInfo
  {
    public string productId, title, description, price, priceCurrencyCode;
    public long priceAmountMicros;
  }

  public class GooglePurchase
  {
    /// <summary>
    /// Only four fields here; Prime31's GooglePurchase also carries others, such as purchaseToken
    /// and purchaseTime.
    /// </summary>
    public string productId, orderId, originalJson, signature;
  }
}
