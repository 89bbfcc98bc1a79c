namespace zaltanix.inapp
{
    /// <summary>
    /// NONE comes first: a system that has never purchased must not read as IN_PROCESS, which
    /// refuses every purchase.
    /// </summary>
    public enum PURCHASE_RESULT
    {
        NONE,
        IN_PROCESS,
        SUCCESS,
        ERROR
    }
}
