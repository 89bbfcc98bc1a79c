using zaltanix.corebase;

namespace zaltanix.inapp
{
    /// <summary>
    /// Purchases paid with in-game currency, granted by the server.
    /// </summary>
    public interface IInGameSystem
    {
        PURCHASE_RESULT lastPurchaseResult { get; }
        InGameStaticModel inGameData { get; }

        void Purchase(InGameStaticModel newInGameData, OnPurchase newPurchaseCallback);
    }
}
