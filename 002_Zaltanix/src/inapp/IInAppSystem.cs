using zaltanix.corebase;

namespace zaltanix.inapp
{
    /// <summary>
    /// Real-money purchases: the native store, then the server's grant.
    /// </summary>
    public interface IInAppSystem
    {
        INativeInAppSystem nativeInApp { get; }
        PURCHASE_RESULT lastPurchaseResult { get; }
        InAppStaticModel inAppData { get; }

        void Purchase(InAppStaticModel newInAppData, string newScreen, OnPurchase newPurchaseCallback);
    }
}
