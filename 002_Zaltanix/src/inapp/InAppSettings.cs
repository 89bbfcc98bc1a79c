/*
 * Inspector-edited asset that holds the store public key, the per-store SKU lists and the tuning
 * used to retry purchases, all exposed read-only. currentSkus returns the Google Play list.
 * Library logging is reported as enabled only in debug builds.
 */
using UnityEngine;

namespace zaltanix.inapp
{
    [CreateAssetMenu(fileName = "InAppSettings", menuName = "Zaltanix/InApp Settings")]
    public class InAppSettings : ScriptableObject
    {
        [SerializeField] private string _googlePlayPublicKey;
        [SerializeField] private string[] _googlePlaySkus;
        [SerializeField] private string[] _appStoreSkus;
        [SerializeField] private bool _enableLibraryLogs;

        [SerializeField] private float _initialRetryDelay = 1;
        [SerializeField] private float _delayPerAditionalRetry = 0.5f;
        /// <summary>
        /// NativeInAppSystem retries while its attempt count is at most this value. With the
        /// default 1, a purchase is tried twice at most.
        /// </summary>
        [SerializeField] private int _maxPurchaseTries = 1;

        public string googlePlayPublicKey { get { return _googlePlayPublicKey; } }
        public string[] googlePlaySkus { get { return _googlePlaySkus; } }
        public string[] appStoreSkus { get { return _appStoreSkus; } }

        public string[] currentSkus
        {
            get
            {
                return _googlePlaySkus;
            }
        }

        public float initialRetryDelay { get { return _initialRetryDelay; } }
        public float delayPerAditionalRetry { get { return _delayPerAditionalRetry; } }
        public int maxPurchaseTries { get { return _maxPurchaseTries; } }
        /// <summary>
        /// True only when the flag is set and the build is a debug build.
        /// </summary>
        public bool enableLibraryLogs { get { return Debug.isDebugBuild && _enableLibraryLogs; } }
    }
}
