/*
 * Shows one gacha spin offer in the store and runs its purchase. InitializeWidget fills the name,
 * price, total-character and guaranteed labels from GachaModel, which must be set first, and
 * CleanWidget clears the model and the callback. A price click opens a confirmation popup. Its
 * accept callback checks the server-time window and passes the cost to CheckResource with a
 * callback that shows a loading popup and launches the spin. The spin's success callback hides the
 * loading popup, opens the prize menu with a pack chosen from the model's texture key, then calls
 * OnPurchaseSuccessAction. The error callback hides the loading popup and shows a one-button
 * message.
 */
using System;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.controllers;
using zaltanix.gacha;
using zaltanix.ui;
using Zaltanix.Core.Game;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Zombies.Controllers;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Model;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Gachas;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Localization;

namespace Zaltanix.Zombies.UI.Widgets
{
	public class StoreGachaItemWidget : Widget
	{
		public StoreGachaItemWidget()
		{
		}

		public GachaSpinStaticModel GachaModel { get; set; }

		public Action OnPurchaseSuccessAction { get; set; }

		protected override void InitializeWidget()
		{
			if (this.GachaModel == null)
			{
				// Without a model nothing is set up: the error is logged and every label keeps its
				// previous content.
				Debug.LogError("Widget " + this + " needs the GachaModel to be set before initializing");
				return;
			}
			this._nameLabel.text = LocalizationSystem.Localize(this.GachaModel.id, LocalizationSystem.ECategory.GachaSpins);
			this._priceLabel.ResourceId = this.GachaModel.resource;
			this._priceLabel.Amount = this.GachaModel.amount;
			// The total count uses a rarity label fixed to Common, with the id "characters",
			// rather than a model field.
			this._totalAmountLabel.ResourceId = "characters";
			this._totalAmountLabel.Rarity = Character.ERarity.Common;
			this._totalAmountLabel.Amount = this.GachaModel.characters_amount;
			this._guaranteedResourceLabel.ResourceId = this.GachaModel.guaranteed_resource;
			this._guaranteedResourceLabel.Amount = this.GachaModel.guaranteed_resource_amount;
			// The sprite is looked up by the model's texture key, the same key OnPurchaseSuccess
			// uses to pick the pack.
			this._featuredImage.sprite = this._iconManager.Get(this.GachaModel.texture);
			// If either guaranteed-character array is null, the guaranteed labels keep whatever
			// they showed before.
			if (this.GachaModel.guaranteed_characters_amount == null)
			{
				return;
			}
			if (this.GachaModel.guaranteed_characters_rarity == null)
			{
				return;
			}
			// Every guaranteed-character slot is hidden first, so slots beyond this model's
			// entries stay hidden when the widget is filled again.
			for (int i = 0; i < this._guaranteedCharacterLabels.Length; i++)
			{
				this._guaranteedCharacterLabels[i].gameObject.SetActive(false);
			}
			// The loop stops at the shorter of the rarity array and the label array, and the
			// amount array is read with the same index. For example, 2 rarities and 3 labels fill
			// slots 0 and 1 and leave slot 2 hidden.
			for (int j = 0; j < this.GachaModel.guaranteed_characters_rarity.Length && j < this._guaranteedCharacterLabels.Length; j++)
			{
				string rarity = this.GachaModel.guaranteed_characters_rarity[j];
				int amount = this.GachaModel.guaranteed_characters_amount[j];
				RarityRelatedLabel rarityRelatedLabel = this._guaranteedCharacterLabels[j];
				// Common is passed to ToEnum as the fallback rarity.
				rarityRelatedLabel.Rarity = StringExtensions.ToEnum<Character.ERarity>(rarity, Character.ERarity.Common);
				rarityRelatedLabel.Amount = amount;
				rarityRelatedLabel.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// After this, an InitializeWidget call without a new model logs the error instead of
		/// showing the previous offer.
		/// </summary>
		protected override void CleanWidget()
		{
			this.GachaModel = null;
			this.OnPurchaseSuccessAction = null;
		}

		public void OnPriceButtonClicked()
		{
			ConfirmationPopup confirmationPopup = this._menuProvider.GetMenuNow<ConfirmationPopup>("UI_ConfirmationPopup");
			confirmationPopup.Initialize();
			confirmationPopup.SetLocalPosition(Vector3.zero);
			// Accepting leads to OnPurchaseButtonClicked. Cancel has no callback, but the cancel
			// button is enabled below.
			confirmationPopup.SetAcceptCallback(new ConfirmationPopup.OnClicked(this.OnPurchaseButtonClicked));
			confirmationPopup.SetCancelCallback(null);
			confirmationPopup.SetResourcesData(this.GachaModel.resource, this.GachaModel.amount);
			confirmationPopup.SetDescription(LocalizationSystem.Localize("UI_IN_GAME_CONFIRMATION", LocalizationSystem.ECategory.UI));
			confirmationPopup.SetAcceptText(LocalizationSystem.Localize("UI_ACCEPT", LocalizationSystem.ECategory.UI));
			confirmationPopup.SetCancelText(LocalizationSystem.Localize("UI_CANCEL", LocalizationSystem.ECategory.UI));
			confirmationPopup.EnableCancelButton();
			confirmationPopup.Show(false);
		}

		/// <summary>
		/// The offer must lie strictly between start_date and end_date by server time. Otherwise
		/// the error path runs with SpinInvalidDate, which shows the not-available text.
		/// </summary>
		private void OnPurchaseButtonClicked()
		{
			DateTime serverTime = this._serverTimeController.GetServerTime();
			if (this.GachaModel.start_date < serverTime && serverTime < this.GachaModel.end_date)
			{
				// The loading popup and the spin launch happen only inside the callback given to
				// CheckResource. The trailing null is that call's second callback argument.
				this._resourcesController.CheckResource(this.GachaModel.resource, this.GachaModel.amount, delegate()
				{
					LoadingPopup menuNow = this._menuProvider.GetMenuNow<LoadingPopup>("UI_LoadingPopup");
					menuNow.SetLocalPosition(Vector3.zero);
					menuNow.SetDescription(LocalizationSystem.Localize("UI_PURCHASE_LOADING", LocalizationSystem.ECategory.UI));
					menuNow.Initialize();
					menuNow.Show(false);
					// The result arrives at OnPurchaseSuccess or OnPurchaseError, and both of them
					// hide this loading popup.
					this._gachaSpinSystem.LaunchSpin(this.GachaModel.id, new GachaSpinSystem.OnSpinSuccess(this.OnPurchaseSuccess), new GachaSpinSystem.OnSpinError(this.OnPurchaseError));
				}, null);
				return;
			}
			this.OnPurchaseError(ErrorCodes.SpinInvalidDate);
		}

		private void OnPurchaseSuccess(GachaPrizesModel[] prizes)
		{
			LoadingPopup loadingPopup = this._menuProvider.GetMenuNow<LoadingPopup>("UI_LoadingPopup");
			loadingPopup.Hide(false);
			GachaPrizeMenu gachaPrizeMenu = this._menuProvider.GetMenuNow<GachaPrizeMenu>("UI_GachaPrizeMenu");
			gachaPrizeMenu.Initialize();
			gachaPrizeMenu.SetGachaPrizes(prizes);
			gachaPrizeMenu.ProcessGachas();
			// The pack comes from the texture key: cool_box gives Pack5, very_cool_box gives
			// Pack10, awesome_box gives Pack45, and any other key also gives Pack5.
			switch (this.GachaModel.texture)
			{
			case "cool_box":
				gachaPrizeMenu.Pack = GachaPrizeMenu.EPack.Pack5;
				break;
			case "very_cool_box":
				gachaPrizeMenu.Pack = GachaPrizeMenu.EPack.Pack10;
				break;
			case "awesome_box":
				gachaPrizeMenu.Pack = GachaPrizeMenu.EPack.Pack45;
				break;
			default:
				gachaPrizeMenu.Pack = GachaPrizeMenu.EPack.Pack5;
				break;
			}
			gachaPrizeMenu.Show(false);
			// The external callback runs only after the prize menu is shown.
			if (this.OnPurchaseSuccessAction != null)
			{
				this.OnPurchaseSuccessAction();
			}
		}

		private void OnPurchaseError(int errorCode)
		{
			// This method is also reached directly from OnPurchaseButtonClicked before any loading
			// popup was shown, and the popup is hidden either way.
			LoadingPopup loadingPopup = this._menuProvider.GetMenuNow<LoadingPopup>("UI_LoadingPopup");
			loadingPopup.Hide(false);
			ConfirmationPopup confirmationPopup = this._menuProvider.GetMenuNow<ConfirmationPopup>("UI_ConfirmationPopup");
			confirmationPopup.Initialize();
			confirmationPopup.SetLocalPosition(Vector3.zero);
			confirmationPopup.SetAcceptCallback(null);
			// The not-found, not-active and invalid-date codes share the not-available text. Every
			// other code shows the generic purchase error.
			if (errorCode == ErrorCodes.SpinNotFound || errorCode == ErrorCodes.SpinNotActive || errorCode == ErrorCodes.SpinInvalidDate)
			{
				confirmationPopup.SetDescription(LocalizationSystem.Localize("UI_GACHA_SHOP_ITEM_WIDGET_ERROR_NOT_AVAILABLE", LocalizationSystem.ECategory.UI));
			}
			else
			{
				confirmationPopup.SetDescription(LocalizationSystem.Localize("UI_PURCHASE_ERROR", LocalizationSystem.ECategory.UI));
			}
			confirmationPopup.SetAcceptText(LocalizationSystem.Localize("UI_ACCEPT", LocalizationSystem.ECategory.UI));
			// Only the accept button remains, and it has no callback, so the popup only informs.
			confirmationPopup.DisableCancelButton();
			confirmationPopup.Show(false);
		}

		/// <summary>
		/// The fields marked SerializeField are assigned in the inspector, and the ones marked
		/// Inject are supplied by Zenject.
		/// </summary>
		[SerializeField]
		private TextMeshProUGUI _nameLabel;

		[SerializeField]
		private ResourceRelatedLabel _priceLabel;

		[SerializeField]
		private RarityRelatedLabel[] _guaranteedCharacterLabels;

		[SerializeField]
		private ResourceRelatedLabel _guaranteedResourceLabel;

		[SerializeField]
		private RarityRelatedLabel _totalAmountLabel;

		[SerializeField]
		private Image _featuredImage;

		[Inject]
		private MenuProvider _menuProvider;

		[Inject]
		private ServerTimeController _serverTimeController;

		[Inject]
		private ResourcesController _resourcesController;

		[Inject]
		private GachaSpinSystem _gachaSpinSystem;

		[Inject]
		private IconManager _iconManager;
	}
}
