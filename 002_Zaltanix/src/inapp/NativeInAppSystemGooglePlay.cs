using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Prime31;

namespace zaltanix.inapp
{
    /// <summary>
    /// Google Play billing through Prime31's GoogleIAB. Products are consumed once bought, so each
    /// one can be bought again.
    /// </summary>
    public class NativeInAppSystemGooglePlay : NativeInAppSystemPrime31
    {
        private bool _listening;

        public override void Initialize()
        {
            base.Initialize();

            // The plug-in's events are static: the handlers are added only once.
            if (!_listening)
            {
                _listening = true;
                GoogleIABManager.billingSupportedEvent += RequestInAppsData;
                GoogleIABManager.billingNotSupportedEvent += OnProductsFailed;
                GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceeded;
                GoogleIABManager.queryInventoryFailedEvent += OnProductsFailed;
                GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
                GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
            }

            GoogleIAB.enableLogging(settings.enableLibraryLogs);
            GoogleIAB.init(settings.googlePlayPublicKey);
        }

        public override void RequestInAppsData()
        {
            base.RequestInAppsData();
            GoogleIAB.queryInventory(settings.currentSkus);
        }

        protected override void DoPurchase(string sku)
        {
            lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
            GoogleIAB.purchaseProduct(sku);
        }

        private void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            // The price string carries the currency symbol, e.g. "€0,99" gives "€".
            OnProductsReceived(skus.Select(s => new NativeInApp(s.productId, s.title, s.description, s.price,
                Regex.Replace(s.price ?? string.Empty, @"[\d.,\s]", string.Empty), s.priceCurrencyCode,
                s.priceAmountMicros / 1000000f)).ToList());
        }

        /// <summary>
        /// Purchases by license testers have no order id.
        /// </summary>
        private void PurchaseSucceeded(GooglePurchase purchase)
        {
            GoogleIAB.consumeProduct(purchase.productId);
            OnPurchaseSucceeded(purchase.originalJson, purchase.signature, string.IsNullOrEmpty(purchase.orderId));
        }

        private void PurchaseFailed(string error, int response)
        {
            OnPurchaseFailed(error + " (" + response + ")");
        }
    }
}
