using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.inapp
{
    /// <summary>
    /// Base for the stores reached through the Prime31 plug-ins: the platform subclass talks to its
    /// plug-in and hands the answers to the handlers here.
    /// </summary>
    public abstract class NativeInAppSystemPrime31 : NativeInAppSystem
    {
        /// <summary>
        /// The store's products replace what was known for their skus.
        /// </summary>
        protected void OnProductsReceived(List<NativeInApp> products)
        {
            foreach (var product in products)
            {
                nativeInApps[product.sku] = product;
            }
            areNativeInAppsLoaded = true;
            OnInAppsDataReceived(nativeInApps);
        }

        /// <summary>
        /// The store could not list its products; they are asked for again after a delay.
        /// </summary>
        protected void OnProductsFailed(string error)
        {
            Debug.LogError("#InApp# Products not received: " + error);
            StartCoroutine(RetryRequestInAppsData(settings.initialRetryDelay));
        }

        protected void OnPurchaseSucceeded(string newReceipt, string newSignature, bool testAccount)
        {
            receipt = newReceipt;
            signature = newSignature;
            isTestAccount = testAccount;
            lastPurchaseResult = PURCHASE_RESULT.SUCCESS;
        }

        /// <summary>
        /// No receipt is kept from a failed purchase.
        /// </summary>
        protected void OnPurchaseFailed(string error)
        {
            Debug.Log("#InApp# Purchase failed: " + error);
            receipt = null;
            signature = null;
            lastPurchaseResult = PURCHASE_RESULT.ERROR;
        }

        protected virtual void OnInAppsDataReceived(Dictionary<string, NativeInApp> products)
        {
        }
    }
}
