/*
 * Buys an item with in-game resources through the CallInGame server call, one purchase at a time.
 * IN_PROCESS blocks new requests until the server answers. On success it records the spent and
 * gained resources in analytics and then calls back with SUCCESS. On error it calls back with
 * ERROR.
 */
using UnityEngine;
using Zenject;
using zaltanix.kernel;
using zaltanix.coreserver.calls.inapp;
using Zaltanix.Core.Analytics;

namespace zaltanix.inapp
{
    public class InGameSystem : IInGameSystem
    {
        [HideInInspector]
        [Inject]
        public IAnalyticsProvider analyticsProvider { get; protected set; }

        public PURCHASE_RESULT lastPurchaseResult { get; protected set; }
        public corebase.InGameStaticModel inGameData { get; protected set; }

        private OnPurchase purchaseCallback;

        /// <summary>
        /// A request made while one is pending is dropped and gets no callback.
        /// </summary>
        public void Purchase(corebase.InGameStaticModel newInGameData, OnPurchase newPurchaseCallback)
        {
            if (lastPurchaseResult == PURCHASE_RESULT.IN_PROCESS)
            {
                return;
            }

            inGameData = newInGameData;
            lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
            purchaseCallback = newPurchaseCallback;

            RequestInGame();
        }

        private void RequestInGame()
        {
            // The call object is resolved from the scene's container each time.
            var sceneContext = GameObject.FindObjectOfType<SceneContext>();
            DiContainer container = sceneContext.Container;
            
            var callInApp = container.Resolve<CallInGame>();
            callInApp.inGame = inGameData.id;

            callInApp.Call(
                (callData) =>
                {
                    // Analytics are sent before the callback, so they are recorded even if the
                    // callback changes state.
                    lastPurchaseResult = PURCHASE_RESULT.SUCCESS;
                    SendEvents();
                    if (purchaseCallback != null)
                    {
                        purchaseCallback(lastPurchaseResult);
                    }
                },
                (callData) =>
                {
                    lastPurchaseResult = PURCHASE_RESULT.ERROR;
                    if(purchaseCallback != null)
                    {
                        purchaseCallback(lastPurchaseResult);
                    }
                }
            );
        }

        /// <summary>
        /// Sends two events: one subtracting amount of resource, and one adding amount_result of
        /// result_resource.
        /// </summary>
        private void SendEvents()
        {
            var subResourceEvent = new ResourceEvent(
                ResourceEvent.EType.Substraction,
                inGameData.code,
                inGameData.id,
                inGameData.amount,
                inGameData.resource
            );
            analyticsProvider.SendEvent(subResourceEvent);

            var addResourceEvent = new ResourceEvent(
                ResourceEvent.EType.Addition,
                inGameData.code,
                inGameData.id,
                inGameData.amount_result,
                inGameData.result_resource
            );
            analyticsProvider.SendEvent(addResourceEvent);
        }
    }
}
