using UnityEngine;

namespace zaltanix.coreserver
{
    /// <summary>
    /// Where the game's server is and the session it gave; forceReloadCrc makes the catalog cache
    /// count as stale.
    /// </summary>
    public class CoreServerSettings : ScriptableObject
    {
        public string url;
        public string session = string.Empty;
        public bool forceReloadCrc;
    }
}
