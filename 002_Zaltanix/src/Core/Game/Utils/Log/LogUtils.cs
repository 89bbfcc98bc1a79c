namespace Zaltanix.Core.Game.Utils.Log
{
    /// <summary>
    /// The game's logging helpers. The quest models import this namespace but call none of them.
    /// </summary>
    public static class LogUtils
    {
    }
}
