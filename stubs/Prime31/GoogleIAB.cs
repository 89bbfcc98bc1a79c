// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB): a store whose listing is `products`.
// Its answers come one frame later through GoogleIABManager's events. A purchase answers unpaid (fails)
// unless a test has called PayNextPurchase first.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
  public static partial class GoogleIAB
  {
    /// <summary>The products on sale, by sku (the store console's listing).</summary>
    public static readonly Dictionary<string, GoogleSkuInfo> products = new Dictionary<string, GoogleSkuInfo>();
    /// <summary>Skus bought and consumed, in order.</summary>
    public static readonly List<string> consumed = new List<string>();

    static bool initialised, payNext;
    static int orders;

    /// <summary>Test only: the next purchase is paid.</summary>
    public static void PayNextPurchase() { payNext = true; }

    public static void enableLogging(bool shouldEnable) { }

    public static void init(string publicKey)
    {
      initialised = !string.IsNullOrEmpty(publicKey);
      Later(() => { if (initialised) GoogleIABManager.BillingSupported(); else GoogleIABManager.BillingNotSupported("no public key"); });
    }

    public static void queryInventory(string[] skus)
    {
      var found = (skus ?? new string[0]).Where(products.ContainsKey).Select(s => products[s]).ToList();
      Later(() => GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(), found));
    }

    public static void purchaseProduct(string sku)
    {
      bool paid = payNext && initialised && products.ContainsKey(sku);
      payNext = false;
      Debug.Log("#GoogleIAB# purchase " + sku + (paid ? " paid" : " unpaid"));
      if (!paid) { Later(() => GoogleIABManager.PurchaseFailed("unpaid", 1)); return; }
      var order = "GPA.0000-" + (++orders);
      var purchase = new GooglePurchase
      {
        productId = sku,
        orderId = order,
        originalJson = "{\"orderId\":\"" + order + "\",\"productId\":\"" + sku + "\"}",
        signature = "signature-" + order
      };
      Later(() => GoogleIABManager.PurchaseSucceeded(purchase));
    }

    public static void consumeProduct(string sku) { consumed.Add(sku); }

    static void Later(System.Action answer) { Engine.nextFrame.Add(answer); }

    /// <summary>A fresh plug-in, as at an app start.</summary>
    public static void Reset()
    {
      initialised = payNext = false;
      consumed.Clear();
      GoogleIABManager.Clear();
    }
  }
}
