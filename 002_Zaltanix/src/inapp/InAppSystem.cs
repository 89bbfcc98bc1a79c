/*
 * Runs a real-money purchase from start to finish, one at a time. It sends a checkout analytics
 * event and asks the native store to buy the SKU. On store success it sends the receipt to the
 * game server through CallInApp. The server's answer, or the store's failure, is passed to the
 * caller's callback through CallPurchaseEvent. The inactivity check stays disabled from Purchase
 * until CallPurchaseEvent. After the server accepts, the transaction id can be checked with
 * CallTestTid, and business and resource analytics are sent only when that check passes.
 */
using UnityEngine;
using Zenject;
using System;
using zaltanix.coreserver.calls.inapp;
using zaltanix.coreserver.calls;
using zaltanix.kernel;
using zaltanix.corebase;
using Zaltanix.Core.Analytics;

namespace zaltanix.inapp
{
    public class InAppSystem : MonoBehaviour, IInAppSystem
    {
        [Inject] IAnalyticsProvider _analyticsProvider;
        [Inject] RestartManager _restartManager;
        [Inject] AnalyticsSettings _analyticsSettings;

        [HideInInspector]
        [Inject]
        public INativeInAppSystem nativeInApp { get; protected set; }

        /// <summary>
        /// IN_PROCESS makes Purchase ignore new requests until CallPurchaseEvent stores a final
        /// result.
        /// </summary>
        public PURCHASE_RESULT lastPurchaseResult { get; protected set; }
        public InAppStaticModel inAppData { get; protected set; }

        private OnPurchase _purchaseCallback;
        private string _screen;

        /// <summary>
        /// The state is set to IN_PROCESS before the native call. An ignored request never receives
        /// a callback.
        /// </summary>
        public void Purchase(InAppStaticModel newInAppData, string newScreen, OnPurchase newPurchaseCallback)
        {
            if (lastPurchaseResult == PURCHASE_RESULT.IN_PROCESS)
            {
                return;
            }

            lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;

            inAppData = newInAppData;
            _screen = newScreen;
            _purchaseCallback = newPurchaseCallback;
            _restartManager.isInactivityCheckDisabled = true;

            TrackCheckoutInitiated();
            nativeInApp.Purchase(inAppData.sku, OnPurchaseFinished);
        }

        private void TrackCheckoutInitiated() {
            // The SKU must already be in nativeInApps, or the dictionary lookup throws.
            NativeInApp nativeInAppData = nativeInApp.nativeInApps[inAppData.sku];
            var checkoutInitiatedEvent = new CheckoutInitiatedEvent(
                inAppData.code,
                inAppData.id,
                nativeInAppData.priceValue,
                nativeInAppData.currencyCode
                );
            _analyticsProvider.SendEvent(checkoutInitiatedEvent);
        }

        private void OnPurchaseFinished(PURCHASE_RESULT result)
        {
            if(result != PURCHASE_RESULT.SUCCESS)
            {
                // On failure this forwards the native system's lastPurchaseResult rather than the
                // result argument.
                CallPurchaseEvent(nativeInApp.lastPurchaseResult);
                return;
            }

            RequestInApp();
        }
        
        private void RequestInApp()
        {
            // A new CallInApp is resolved from the scene's container for each purchase.
            var sceneContext = FindObjectOfType<SceneContext>();
            var container = sceneContext.Container;

            var callInApp = container.Resolve<CallInApp>();
            callInApp.inApp = inAppData.id;
            callInApp.receipt = nativeInApp.receipt;
            // The key is set only when the store returned a non-empty signature.
            if (!String.IsNullOrEmpty(nativeInApp.signature))
            {
                callInApp.key = nativeInApp.signature;
            } 

            callInApp.Call(
                (callData) =>
                {
                    // Test-account purchases are verified only when analytics for test purchases
                    // are enabled. SUCCESS is reported to the caller whether or not verification
                    // runs.
                    if (!nativeInApp.isTestAccount || _analyticsSettings.areTestPurchaseAnalyticsEnabled)
                    {
                        VerifyInApp(((CallInApp)callData).tid, container);
                    }

                    CallPurchaseEvent(PURCHASE_RESULT.SUCCESS);
                },
                (callData) =>
                {
                    CallPurchaseEvent(PURCHASE_RESULT.ERROR);
                }
            );
        }

        /// <summary>
        /// No failure handler is given, so a failed check sends no analytics.
        /// </summary>
        private void VerifyInApp(string tid, DiContainer container)
        {
            var callTestTid = container.Resolve<CallTestTid>();
            callTestTid.tid = tid;

            callTestTid.Call(
                (callData) =>
                {
                    if (callTestTid.v)
                    {
                        SendEvents();
                    }
                },
                null
            );
        }
        
        private void CallPurchaseEvent(PURCHASE_RESULT purchaseResult)
        {
            // Re-enables the inactivity check and stores the final result, which lets Purchase
            // accept the next request.
            _restartManager.isInactivityCheckDisabled = false;
            lastPurchaseResult = purchaseResult;

            if (_purchaseCallback != null)
            {
                _purchaseCallback(lastPurchaseResult);
            }
        }
        
        /// <summary>
        /// Sends a business event with price, currency, screen, receipt and signature. It then
        /// sends one resource-addition event per granted resource.
        /// </summary>
        private void SendEvents()
        {
            NativeInApp nativeInAppData = nativeInApp.nativeInApps[inAppData.sku];
            var businessEvent = new BusinessEvent(
                inAppData.code,
                inAppData.id,
                nativeInAppData.priceValue,
                nativeInAppData.currencyCode,
                _screen,
                nativeInApp.receipt,
                nativeInApp.signature
                );
            _analyticsProvider.SendEvent(businessEvent);

            int resourcesCount = inAppData.GetResourcesCount();
            for(int i=0; i<resourcesCount; i++)
            {
                string resource = inAppData.GetResourceType(i);
                int amount = inAppData.GetResourceAmount(i);
                // Entries with a zero amount or the type "none" are skipped.
                if (amount != 0 && resource != "none")
                {
                    var addResourceEvent = new ResourceEvent(
                        ResourceEvent.EType.Addition,
                        inAppData.code,
                        inAppData.id,
                        amount,
                        resource
                    );
                    _analyticsProvider.SendEvent(addResourceEvent);
                }
            }
        }
    }
}
