using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace zaltanix.inapp
{
    /// <summary>
    /// A platform store: its products, and one purchase at a time with its receipt.
    /// </summary>
    public interface INativeInAppSystem
    {
        Dictionary<string, NativeInApp> nativeInApps { get; }
        bool areNativeInAppsLoaded { get; }
        PURCHASE_RESULT lastPurchaseResult { get; }
        string receipt { get; }
        string signature { get; }
        ObscuredBool isTestAccount { get; }

        void Initialize();
        void RequestInAppsData();
        void Purchase(string sku, OnPurchase newPurchaseCallback);
    }
}
