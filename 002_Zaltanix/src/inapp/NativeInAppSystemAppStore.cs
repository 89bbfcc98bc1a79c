/*
 * App Store adapter built on NativeInAppSystemPrime31. It requests product data right after the
 * base initialization. Its DoPurchase only sets the result to IN_PROCESS, which starts the base
 * class's wait loop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.inapp
{
    public class NativeInAppSystemAppStore : NativeInAppSystemPrime31
    {
        public override void Initialize()
        {
            base.Initialize();
            RequestInAppsData();
        }

        protected override void DoPurchase(string sku)
        {
            lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
        }

        protected override void OnInAppsDataReceived(Dictionary<string, NativeInApp> products)
        {
        }
    }
}
