using UnityEngine;

namespace zaltanix.inapp
{
    /// <summary>
    /// Platforms without a store (the editor, desktop): no products, and every purchase fails.
    /// </summary>
    public class NativeInAppSystemOther : NativeInAppSystem
    {
        protected override void DoPurchase(string productId)
        {
            Debug.Log("#InApp# No store on this platform");
            lastPurchaseResult = PURCHASE_RESULT.ERROR;
        }
    }
}
