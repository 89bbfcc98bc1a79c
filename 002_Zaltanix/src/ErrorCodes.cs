namespace zaltanix
{
    /// <summary>
    /// The error codes the item and gacha operations give (the server's error codes share them).
    /// ItemsNone is success.
    /// </summary>
    public static class ErrorCodes
    {
        public const int ItemsNone = 0;
        public const int ItemsInvalidInstanceId = 100;
        public const int ItemsCraftingNotEnoughResources = 101;
        public const int ItemsInvalidOperation = 102;
        public const int ItemsSourceItemNotFound = 103;
        public const int ItemsCraftingInsufficientItems = 104;
        public const int ItemsNoQuantity = 105;
        public const int InventoryInvalidInstanceId = 200;
        public const int InventoryInvalidSlot = 201;
        public const int SpinNotFound = 300;
        public const int SpinNotActive = 301;
        public const int SpinInvalidDate = 302;
    }
}
