/*
 * Base class for platform store adapters. Start calls Initialize, which resolves settings and
 * analytics from the project container and creates the product dictionary. Subclasses implement
 * DoPurchase and must set lastPurchaseResult, first to IN_PROCESS and later to a final value.
 * Purchase resets the attempt count and calls ForcePurchase. ForcePurchase runs DoPurchase and
 * then starts a coroutine that polls every frame until the result leaves IN_PROCESS. On ERROR the
 * coroutine retries; otherwise it restores the minimized check one frame later and calls the
 * callback.
 */
using UnityEngine;
using Zenject;
using System.Collections;
using System.Collections.Generic;
using zaltanix.kernel;
using CodeStage.AntiCheat.ObscuredTypes;
using Zaltanix.Core.Analytics;

namespace zaltanix.inapp
{
    public abstract class NativeInAppSystem : MonoBehaviour, INativeInAppSystem
    {
        [HideInInspector]
        public InAppSettings settings { get; protected set; }

        [Inject] RestartManager _restartManager;

        // Data for the different products
        public Dictionary<string, NativeInApp> nativeInApps { get; protected set; }
        public bool areNativeInAppsLoaded { get; protected set; }

        // data handling purchases
        public PURCHASE_RESULT lastPurchaseResult { get; protected set; }
        public string receipt { get; protected set; }
        public string signature { get; protected set; }
        public ObscuredBool isTestAccount { get; protected set; }

        // Analytics
        protected IAnalyticsProvider _analyticsProvider;

        /// <summary>
        /// Counts attempts for the current purchase, including the first one.
        /// </summary>
        private int _tries = 0;
        private string _lastPurchaseSku;

        protected float _retryDelay;

        private Coroutine _waitForPurchaseCoroutine = null;

        // BuyCallback
        private OnPurchase _purchaseCallback;

        private void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Dependencies and the dictionary are created only on the first call, so later calls keep
        /// the loaded products. The result is reset to ERROR so that a new purchase is not blocked.
        /// </summary>
        public virtual void Initialize()
        {
            Debug.Log("#InApp# Initialize");

            if (nativeInApps == null)
            {
                // Init dependencies
                var container = ProjectContext.Instance.Container;
                settings = container.Resolve<InAppSettings>();
                _analyticsProvider = container.Resolve<IAnalyticsProvider>();

                nativeInApps = new Dictionary<string, NativeInApp>();
            }

            lastPurchaseResult = PURCHASE_RESULT.ERROR;
        }

        public virtual void RequestInAppsData()
        {
            Debug.Log("#InApp# RequestInAppsData");

            // Marks the products as not loaded. Subclasses override this to request data from the
            // store.
            areNativeInAppsLoaded = false;
        }

        public void Purchase(string sku, OnPurchase newPurchaseCallback)
        {
            Debug.Log("Purchase sku: " + sku);

            // This guard works only because DoPurchase sets IN_PROCESS. Purchase itself never
            // does.
            if (lastPurchaseResult == PURCHASE_RESULT.IN_PROCESS)
            {
                return;
            }

            _purchaseCallback = newPurchaseCallback;

            _tries = 0;
            _retryDelay = settings.initialRetryDelay;
            _lastPurchaseSku = sku;
            ForcePurchase(sku);
        }

        protected abstract void DoPurchase(string productId);

        protected IEnumerator RetryRequestInAppsData(float time)
        {
            yield return new WaitForSeconds(time);
            RequestInAppsData();
        }

        protected void ForcePurchase(string productId)
        {
            Debug.Log("ForcePurchase productId: " + productId);
            _tries++;

            _restartManager.isMinimizedCheckDisabled = true;
            DoPurchase(productId);

            StopWaitForPurchase();
            _waitForPurchaseCoroutine = StartCoroutine(WaitForPurchase());
        }

        private IEnumerator WaitForPurchase()
        {
            while (lastPurchaseResult == PURCHASE_RESULT.IN_PROCESS)
            {
                yield return null;
            }

            // The retry starts right away, with no delay in this class. With maxPurchaseTries 1,
            // the first ERROR happens at tries 1, which is at most 1, so there is a retry. The
            // second ERROR happens at tries 2, which is more than 1, so the callback gets ERROR.
            if (lastPurchaseResult == PURCHASE_RESULT.ERROR && _tries <= settings.maxPurchaseTries)
            {
                ForcePurchase(_lastPurchaseSku);
            }
            else
            {
                Debug.Log("purchase receipt received: " + !string.IsNullOrEmpty(receipt) + ", key received: " + !string.IsNullOrEmpty(signature));

                StartCoroutine(WaitAndEnableMinimizedCheck());

                if (_purchaseCallback != null)
                {
                    _purchaseCallback(lastPurchaseResult);
                }
            }

            Debug.Log("Purchase finished");
        }

        /// <summary>
        /// Waits one frame before enabling the minimized check again.
        /// </summary>
        IEnumerator WaitAndEnableMinimizedCheck()
        {
            yield return null;
            _restartManager.isMinimizedCheckDisabled = false;
        }

        private void StopWaitForPurchase()
        {
            if (_waitForPurchaseCoroutine != null)
            {
                StopCoroutine(_waitForPurchaseCoroutine);
                _waitForPurchaseCoroutine = null;
            }
        }
    }
}
