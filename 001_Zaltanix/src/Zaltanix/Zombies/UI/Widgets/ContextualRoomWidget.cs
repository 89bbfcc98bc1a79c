/*
 * Drives the context panel for a selected room. The panel offers a resource or premium upgrade to
 * the next level, or a premium instant finish while the room is building. Show stores the room and
 * resets cached costs, and CheckRoomState decides which buttons, labels and warnings appear. The
 * click handlers open one shared confirmation popup, whose accept callbacks check resources,
 * build, refresh the room view and rerun CheckRoomState. While a build runs, Update periodically
 * recomputes the finish cost from the remaining time until that time reaches zero.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Systems;
using zaltanix.buildings;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils.Localization;
using zaltanix.ui;
using DoozyUI;
using System;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Views.Rooms;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ContextualRoomWidget : Widget
    {
        public bool IsShown { get; private set; }
        public RoomModel RoomModel { get; private set; }

        public PriceButton PremiumOfferButton;
        public PriceButton ResourcesOfferButton;
        public TextMeshProUGUI RoomNameLabel;
        public FormattedLocalizedLabel RoomLevelLabel;
        public FormattedLocalizedLabel RoomWarningMessage;
        public LocalizedLabel PremiumOfferTitle;
        public GameObject FreeCrossImage;

        [Inject] private BaseCampController _baseCampController;
        [Inject] private BuildingsController _buildingsController;
        [Inject] private ResourcesController _resourcesController;
        [Inject] private RoomSystem _roomSystem;
        [Inject] private MenuProvider _menuProvider;
        [Inject] private IWarehouse<Building> _buildingWarehouse;
        [Inject] private BattleController _battleController;
        [Inject] private RoomController _roomsController;

        /// <summary>
        /// UpdateCycle is the number of seconds between recalculations of the finish cost in
        /// Update, and the Range attribute keeps it between 0 and 1.
        /// </summary>
        [Header("For Finish Building offer checking")]
        [Range(0, 1)]
        public float UpdateCycle;

        public UIElement UiElement;

        private bool _isTicking;
        /// <summary>
        /// Seconds accumulated toward the next UpdateCycle tick.
        /// </summary>
        private float _timeElapsed;
        private string _resourceId;
        /// <summary>
        /// The costs use -1 to mean there is no offer, and ShowConfirmPopUp ignores any amount of
        /// zero or less.
        /// </summary>
        private int _resourceCost;
        private string _premiumResourceId;
        private int _premiumCost;
        private int _finishBuildingPremiumCost;
        private ConfirmationPopup _confirmationPopup;
        private bool _isSubscribed;
        private IDisposable _subscription;

        protected override void InitializeWidget()
        {
            IsShown = false;
        }

        public void Show(RoomModel room, bool instant)
        {
            RoomModel = room;
            _isTicking = false;

            if (!IsShown)
            {
                UiElement.Show(instant);
                IsShown = true;
            }

            // The popup is fetched and initialized once, then reused for every confirmation.
            if (_confirmationPopup == null)
            {
                _confirmationPopup = _menuProvider.GetMenuNow<ConfirmationPopup>("UI_ConfirmationPopup");
                _confirmationPopup.Initialize();
            }

            // The costs are reset so that costs from a previously shown room cannot be confirmed.
            // If CheckRoomState stops at a warning, they stay -1 and the confirmation popup never
            // opens.
            _resourceCost = -1;
            _premiumCost = -1;
            _finishBuildingPremiumCost = -1;

            RoomNameLabel.text = LocalizationSystem.Localize(room.Template.id.ToUpper(),
                LocalizationSystem.ECategory.Rooms);

            _premiumResourceId = _buildingsController.resources.GetPremiumId();

            // The upgrade resource is looked up for the level after the current one, which matches
            // the level that CheckRoomState prices.
            var nextLevel = RoomModel.Level + 1;
            _resourceId = RoomModel.Building.GetBuildResource(nextLevel);
            CheckRoomState();
        }

        private void Subscribe()
        {
            if (_isSubscribed)
            {
                return;
            }

            _isSubscribed = true;
        }

        private void Unsubscribe()
        {
            if (!_isSubscribed)
            {
                return;
            }

            _isSubscribed = false;
        }

        private void CheckRoomState()
        {
            // Levels appear one-based, so a Level of 2 shows 3. A Level of -1 gives a nextLevel of
            // 0 and shows the under-construction text instead.
            var nextLevel = RoomModel.Level + 1;
            if (nextLevel > 0)
            {
                RoomLevelLabel.key = "UI_PVE_BATTLE_RESULT_POPUP_LEVEL";
                RoomLevelLabel.Localize(RoomModel.Level + 1);
            }
            else
            {
                RoomLevelLabel.key = "UI_ROOM_UNDER_CONSTRUCTION";
                RoomLevelLabel.Localize();
            }

            // CheckRoomState is rerun after each purchase, so it first restores both offer buttons
            // and hides the warning and free mark, then narrows them for the room's current state.
            PremiumOfferButton.gameObject.SetActive(true);
            ResourcesOfferButton.gameObject.SetActive(true);
            RoomWarningMessage.gameObject.SetActive(false);
            FreeCrossImage.SetActive(false);

            // During a build only the premium finish offer remains. Its cost is the remaining time
            // converted to premium, and Update keeps the price label current once ticking starts.
            if (RoomModel.Building.IsBuilding)
            {
                ResourcesOfferButton.gameObject.SetActive(false);

                var remainingBuildingTime = _buildingsController.CalculateBuildRemainingTime(RoomModel.Building.Id, RoomModel.Level + 1);
                _finishBuildingPremiumCost =    _buildingsController.resources.CalculateConversionToPremium( "time", remainingBuildingTime);

                _isTicking = true;
                
                // In the tutorial arena the finish is labeled free, which matches
                // OnPremiumUpdateButtonClicked finishing there without a confirmation popup.
                if (_battleController.IsTutorialArena)
                {
                    PremiumOfferTitle.key = "UI_FREE";
                    FreeCrossImage.SetActive(true);
                }
                else
                {
                    PremiumOfferTitle.key = "UI_PREMIUM_FINISH_BUTTON";
                }
                
                PremiumOfferTitle.Localize();
            }
            else
            {
                var mainBuilding = _buildingWarehouse.Find(_buildingsController.main_building_id);
                int mainRequirement = RoomModel.Building.GetMainBuildingRequirement(nextLevel);
                
                // The main-building requirement does not apply to the main building itself. The
                // required level is shown plus one to match the one-based level display.
                if (!RoomModel.Building.Id.Equals(mainBuilding.Id) && mainBuilding.Level < mainRequirement)
                {
                    ShowWarningMessage("UI_ROOM_MENU_MAIN_BUILDING_LEVEL_REQUIRED", (mainRequirement + 1).ToString());
                    return;
                }

                // At MaxLevel there is no next level to price, so a warning replaces the offers.
                var recahedMaxLevel = RoomModel.Level == RoomModel.MaxLevel;
                if (recahedMaxLevel)
                {
                    ShowWarningMessage("UI_ROOM_MAX_LEVEL_REACHED");
                    return;
                }
                
                // Prices are for the next level, and the finish cost is cleared because no build
                // is running.
                _finishBuildingPremiumCost = -1;
                _premiumCost = _buildingsController.CalculateBuildPremiumCost(RoomModel.Building.Id, nextLevel);
                _resourceCost = RoomModel.Building.GetBuildCost(nextLevel);

                PremiumOfferButton.priceLabel.text = _premiumCost.ToDotSeparated();
                ResourcesOfferButton.priceLabel.text = _resourceCost.ToDotSeparated();

                PremiumOfferTitle.key = "UI_PREMIUM_UPGRADE_BUTTON";
                PremiumOfferTitle.Localize();
            }
        }

        /// <summary>
        /// Replaces both offer buttons with a localized warning. When formattedData is given, it
        /// fills the message's format argument.
        /// </summary>
        private void ShowWarningMessage(string messageKey, string formattedData = null)
        {
            PremiumOfferButton.gameObject.SetActive(false);
            ResourcesOfferButton.gameObject.SetActive(false);
            RoomWarningMessage.gameObject.SetActive(true);
            RoomWarningMessage.key = messageKey;
            RoomWarningMessage.Localize(formattedData);
        }

        /// <summary>
        /// Ticking stops so that Update does no cost work while the panel is hidden, and RoomModel
        /// is kept.
        /// </summary>
        public void Hide(bool instant)
        {
            IsShown = false;
            _isTicking = false;
            UiElement.Hide(instant);
        }

        public void OnPremiumUpdateButtonClicked()
        {
            if (_battleController.IsTutorialArena)
            {
                _roomSystem.FinishBuildInstantly(RoomModel.Id, false);
                Hide(false);
            }
            else
            {
                // While the room is building, the confirmation charges the finish cost, and
                // otherwise the upgrade cost. Either may be -1, in which case no popup opens.
                var value = RoomModel.Building.IsBuilding ? _finishBuildingPremiumCost : _premiumCost;
                ShowConfirmPopUp(OnPremiumConfirmUpgradeButtonClick, _premiumResourceId, value);
            }
        }

        public void OnResourceUpdateClicked()
        {
            ShowConfirmPopUp(OnResourcesConfirmUpgradeButtonClick, _resourceId, _resourceCost);
        }

        public void OnModifyButtonClicked()
        {
            _baseCampController.View.EnterRoomInfoMode(RoomModel);
        }

        /// <summary>
        /// Every popup field is set on each call because both offers share the single popup
        /// instance. A nonpositive amount returns before anything is set.
        /// </summary>
        private void ShowConfirmPopUp(ConfirmationPopup.OnClicked onAccept, string resourceId, int amount)
        {
            if (amount <= 0)
            {
                return;
            }

            _confirmationPopup.SetLocalPosition(Vector3.zero);
            _confirmationPopup.SetAcceptCallback(onAccept);
            _confirmationPopup.SetCancelCallback(null);
            _confirmationPopup.SetResourcesData(resourceId, amount);
            _confirmationPopup.SetDescription(Language.Get("UI_UPGRADE_ROOM_CONFIRMATION", "UI"));
            _confirmationPopup.SetAcceptText(Language.Get("UI_ACCEPT", "UI"));
            _confirmationPopup.SetCancelText(Language.Get("UI_CANCEL", "UI"));
            _confirmationPopup.EnableCancelButton();
            _confirmationPopup.Show(false);
        }

        private void OnPremiumConfirmUpgradeButtonClick()
        {
            // The building state is read when the player confirms. In the callback given to
            // CheckResource, each branch updates the room's view and reruns CheckRoomState so the
            // panel shows the finished build or new level.
            if (RoomModel.Building.IsBuilding)
            {
                _resourcesController.CheckResource(_premiumResourceId, _finishBuildingPremiumCost,
                    () =>
                    {
                        _roomSystem.FinishBuildInstantly(RoomModel.Id, true);
                        var roomView = _roomsController.FindView(RoomModel);
                        roomView.UpdateView(RoomModel);
                        CheckRoomState();
                    });
            }
            else
            {
                _resourcesController.CheckResource(_premiumResourceId, _premiumCost,
                    () =>
                    {
                        var wasBuilt = _roomSystem.BuildInstantly(RoomModel.Id, RoomModel.Level, true);

                        // A failed instant build leaves the room view and the panel unchanged.
                        if (!wasBuilt)
                        {
                            return;
                        }

                        var roomView = _roomsController.FindView(RoomModel);
                        roomView.UpdateView(RoomModel);
                        CheckRoomState();
                    });
            }
        }

        private void OnResourcesConfirmUpgradeButtonClick()
        {
            // nextLevel is captured before the callbacks run. The builder check comes first and
            // the resource check runs inside its first callback, while its second callback does
            // nothing.
            var nextLevel = RoomModel.Level + 1;
            _resourcesController.CheckBuilder(RoomModel.Template, () =>
            {
                _resourcesController.CheckResource(RoomModel.Building.GetBuildResource(nextLevel), _resourceCost,
                    () =>
                    {
                        var wasBuilt = _roomSystem.Build(RoomModel.Id, nextLevel, true);

                        if (!wasBuilt)
                        {
                            return;
                        }

                        // After a successful Build, the room view starts its build action with the
                        // remaining time. The finish price label is set at once, so it is not
                        // blank before Update's first tick. CheckRoomState then switches the panel
                        // to the building state and starts ticking.
                        var buildingRemainingTime =
                            _buildingsController.CalculateBuildRemainingTime(RoomModel.Building.Id, RoomModel.Level + 1);
                        var roomView = _baseCampController.GetRoomInBaseById(RoomModel.Id);
                        roomView.StartBuildingAction(buildingRemainingTime);
                        _finishBuildingPremiumCost = _buildingsController.resources.CalculateConversionToPremium( "time", buildingRemainingTime);
                        PremiumOfferButton.priceLabel.text = _finishBuildingPremiumCost.ToDotSeparated();
                        CheckRoomState();
                    });
            }, () => { });
        }

        /// <summary>
        /// Each frame adds deltaTime until UpdateCycle is reached, and the tick frame resets the
        /// counter instead of adding to it. With an UpdateCycle of 0.5 at 60 fps, the cost is
        /// recomputed about every 31 frames.
        /// </summary>
        public void Update()
        {
            if (_isTicking)
            {
                if (_timeElapsed >= UpdateCycle)
                {
                    _timeElapsed = 0;
                    var buildingRemainingTime =
                        _buildingsController.CalculateBuildRemainingTime(RoomModel.Building.Id, RoomModel.Level + 1);
                    _finishBuildingPremiumCost = _buildingsController.resources.CalculateConversionToPremium( "time", buildingRemainingTime);

                    PremiumOfferButton.priceLabel.text = _finishBuildingPremiumCost.ToDotSeparated();

                    // When the build time runs out no offer remains, so both buttons are hidden
                    // and ticking stops.
                    if (buildingRemainingTime <= 0)
                    {
                        _isTicking = false;
                        PremiumOfferButton.gameObject.SetActive(false);
                        ResourcesOfferButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    _timeElapsed += Time.deltaTime;
                }
            }
        }

        protected override void CleanWidget()
        {
        }
    }
}
