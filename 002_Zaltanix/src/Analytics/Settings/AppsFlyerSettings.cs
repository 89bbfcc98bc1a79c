using UnityEngine;
namespace Zaltanix.Analytics.Settings
{
    /// <summary>
    /// Holds the per-platform identifiers as a ScriptableObject asset, created from the Zaltanix
    /// menu.
    /// </summary>
    [CreateAssetMenu(fileName = "AppsFlyerSettings", menuName = "Zaltanix/AppsFlyer Settings")]
    public class AppsFlyerSettings : ScriptableObject
    {
        public string AndroidId;
        public string AppKey;
        public string AppleId;
    }
}
