/*
 * Makes sure the player holds enough of a resource, or has a free worker, before a success
 * callback runs. When a resource falls short, CheckResource stores the missing amount, its premium
 * price and both callbacks in fields, then opens a purchase popup. The popup's buy and cancel
 * callbacks read those fields later, and since the fields hold one pending request, a new
 * shortfall replaces the previous one. CheckBuilder instead finds the room under construction that
 * needs the same worker and finishes soonest, and offers it in a popup.
 */
using System.Collections;
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.corebase.user;
using zaltanix.ui;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.UI.Menus;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Resources
{
    public class ResourcesController : MonoBehaviour
    {
        /// <summary>
        /// Parameterless callback, run when a resource check succeeds or is given up.
        /// </summary>
        public delegate void OnResourceProvided();

        [Inject]
        private UserController          _userController;

        [Inject(Id = "localplayer")]
        private UserModel               _userModel;

        [Inject]
        private BuildingsController     _buildingsController;

        [Inject]
        private MenuProvider _menuProvider;

        [Inject]
        private IWarehouse<Building>    _buildingsWarehouse;

        [Inject]
        private IWarehouse<RoomModel>   _roomsWarehouse;

        [Inject]
        private GameStaticModel         _gameStaticModel;

        [Inject(Id = "localplayer")]
        private GameDynamicModel _gameDynamicModel;

        /// <summary>
        /// The resource that fell short and the missing part only, not the full amount asked for.
        /// </summary>
        private string _resourceId      = null;
        private int    _resourceQuantity = 0;

        /// <summary>
        /// Premium resource id and the premium amount still to be paid; OnBuyResourcesSuccess
        /// lowers the amount when the player holds too little.
        /// </summary>
        private string _premiumResourceId = null;
        private int    _premiumQuantity   = 0;

        /// <summary>
        /// Callbacks of the pending request; they are cleared before either one runs.
        /// </summary>
        private OnResourceProvided _successCallback = null;
        private OnResourceProvided _errorCallback   = null;

        /// <summary>
        /// Runs successCallback at once when the player holds at least quantity. Otherwise, say
        /// with 30 held and 100 wanted, the missing 70 is stored and a popup opens. That popup is
        /// the premium-purchase one when the short resource is the premium one, and otherwise the
        /// resource-purchase one priced in premium. No callback runs until the player answers.
        /// </summary>
        public void CheckResource(string id, int quantity, OnResourceProvided successCallback, OnResourceProvided errorCallback = null)
        {
            int amount = _userController.GetResourceAmount(id);

            if(amount >= quantity)
            {
                if(successCallback != null)
                {
                    successCallback();
                }
                return;
            }
            else
            {
                _resourceId         = id;
                _resourceQuantity   = quantity - amount;
                
                _successCallback    = successCallback;
                _errorCallback      = errorCallback;

                // The short resource is the premium one itself, so no conversion applies and the
                // shortfall is the amount to buy.
                if(_resourceId == _buildingsController.resources.GetPremiumId())
                {
                    _premiumResourceId   = _resourceId;
                    _premiumQuantity     = _resourceQuantity;

                    ShowBuyPremiumPopup();
                    return;

                }
                else
                {
                    // Price of the missing amount in premium, as the buildings controller's
                    // conversion works it out.
                    _premiumResourceId = _buildingsController.resources.GetPremiumId();
                    _premiumQuantity = _buildingsController.resources.CalculateConversionToPremium(_resourceId, _resourceQuantity);

                    ShowBuyResourcesPopup();
                }
            }
        }

        /// <summary>
        /// Runs successCallback when the room's building needs no worker ("none") or its worker is
        /// free. Otherwise it offers to finish the building that frees that worker soonest, and
        /// passes both callbacks on to that popup.
        /// </summary>
        public void CheckBuilder(RoomStaticModel targetRoom, System.Action successCallback, System.Action errorCallback)
        {
            BuildingStaticModel targetBuilding  = _gameStaticModel.GetBuilding(targetRoom.building_static_id);

            string workerId                     = targetBuilding.worker_required;
            
            if (workerId == "none" || _buildingsController.IsWorkerAvailable(workerId, false))
            {
                successCallback();
                return;
            }

            // A lazy sequence, walked once by FindBuildingClosestToFinish below.
            IEnumerable<RoomModel> buildingsusingBuilder    = FindBuildingsUsingWorker(workerId);
            RoomModel roomClosestToFinish                   = FindBuildingClosestToFinish(buildingsusingBuilder);

            ShowFinishBuildingConstruction(roomClosestToFinish, targetRoom, successCallback, errorCallback);
        }

        /// <summary>
        /// The menu is fetched by name and set up in its callback; Setup comes before Initialize
        /// and Show.
        /// </summary>
        private void ShowFinishBuildingConstruction(RoomModel suggestedRoom, RoomStaticModel targetRoom, System.Action successAction, System.Action failureAction)
        {
             _menuProvider.GetMenu<FinishRoomPopup>("UI_FinishRoomPopup", menu =>
            {
                menu.Setup(suggestedRoom, targetRoom, successAction, failureAction);
                menu.Initialize();
                menu.Show(false);
            });   
        }

        /// <summary>
        /// Yields each of the local player's rooms whose building is under construction and needs
        /// workerId, in the order the dynamic model lists them.
        /// </summary>
        private IEnumerable<RoomModel> FindBuildingsUsingWorker(string workerId)
        {
            foreach(var roomId in _gameDynamicModel.Rooms)
            {
                RoomModel buildingModel = _roomsWarehouse.Find(roomId);

                if (buildingModel.Building.IsBuilding
                    && buildingModel.Building.Template.worker_required == workerId)
                {
                    yield return buildingModel;
                }
            }
        }

        /// <summary>
        /// Keeps the candidate with the smallest remaining build time for its next level. The
        /// strict comparison keeps the first of equal times, and an empty sequence gives null; for
        /// example, times of 300, 120 and 120 pick the second room.
        /// </summary>
        private RoomModel FindBuildingClosestToFinish(IEnumerable<RoomModel> buildings)
        {
            RoomModel building = null;
            int bestRemainingTime = int.MaxValue;

            foreach(var candidate in buildings)
            {
                int remainingTime = _buildingsController.CalculateBuildRemainingTime(candidate.Id, candidate.Level + 1);
                if (remainingTime < bestRemainingTime)
                {
                    bestRemainingTime = remainingTime;
                    building = candidate;
                }
            }

            return building;
        }

        private void ClearCallbacks()
        {
            _successCallback    = null;
            _errorCallback      = null;
        }

        /// <summary>
        /// Asks the player to buy premium for the stored shortfall; this popup gets only a cancel
        /// callback, which leads to OnError.
        /// </summary>
        private void ShowBuyPremiumPopup()
        {
             _menuProvider.GetMenu<BuyPremiumPopup>("UI_BuyPremiumPopup", menu =>
            {
                menu.Initialize();
                menu.SetResources(_premiumResourceId, _premiumQuantity);
                menu.SetCancelCallback(OnError);
                menu.Show(false);
            });
        }

        /// <summary>
        /// Offers the missing resource at its premium price; buying leads to OnBuyResourcesSuccess
        /// and cancelling to OnError.
        /// </summary>
        private void ShowBuyResourcesPopup()
        {
             _menuProvider.GetMenu<BuyResourcesPopup>("UI_BuyResourcesPopup", menu =>
            {
                menu.Initialize();
                menu.SetResources(_resourceId, _resourceQuantity);
                menu.SetPrice(_premiumResourceId, _premiumQuantity);
                menu.SetBuyCallback(OnBuyResourcesSuccess);
                menu.SetCancelCallback(OnError);
                menu.Show(false);
            });
        }

        /// <summary>
        /// Converts premium into the missing resource when enough premium is held, then runs the
        /// stored success callback. Otherwise _premiumQuantity becomes the premium still missing: a
        /// price of 50 with 20 held leaves 30, and the premium popup asks for that.
        /// </summary>
        public void OnBuyResourcesSuccess()
        {
            int premiumAmount = _userController.GetResourceAmount(_premiumResourceId);

            if(premiumAmount >= _premiumQuantity)
            {
                _userController.ConvertResourcesFromPremium(_premiumResourceId, _resourceId, _resourceQuantity);

                // The callback is copied and the fields are cleared before it runs, so a callback
                // that starts a new check keeps that check's fresh callbacks.
                var successCallback = _successCallback;
                ClearCallbacks();

                if (successCallback != null)
                {
                    successCallback();
                }
            }
            else
            {
                _premiumQuantity = _premiumQuantity - _userController.GetResourceAmount(_premiumResourceId);

                ShowBuyPremiumPopup();
            }
        }

        /// <summary>
        /// Ends the pending request by clearing its callbacks, then runs the error callback if one
        /// was given.
        /// </summary>
        private void OnError()
        {
            var errorCallback = _errorCallback;

            ClearCallbacks();

            if(errorCallback != null)
            {
                errorCallback();
            }
        }
    }
}
