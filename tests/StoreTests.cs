using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Game;
using Zaltanix.Host;
using zaltanix;
using zaltanix.corebase.user;
using zaltanix.gacha;
using TMPro;
using UnityEngine.UI;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Widgets;
using GameSpin = Zaltanix.Zombies.Model.Gachas.GachaSpinStaticModel;

namespace ZaltanixTests
{
  public class StoreTests
  {
    static string LoginWithSpins()
    {
      var login = JObject.Parse(ServerHelpers.Shipped("login"));
      login["staticData"]["spins"] = JObject.Parse(@"{
        ""cool"": { ""id"": ""cool"", ""active"": true, ""resource"": ""gems"", ""amount"": 10, ""texture"": ""cool_box"", ""characters_amount"": 5 },
        ""old"": { ""id"": ""old"", ""active"": false, ""resource"": ""gems"", ""amount"": 10 } }");
      return login.ToString();
    }

    [Fact]
    public void AGachaSpinIsPaidAndCreditsItsResourcePrizesOnlyWhenTheServerSpinsIt()
    {
      ServerHelpers.WithData(() =>
      {
        Game.Boot();
        var catalog = ServerHelpers.Container.Resolve<GameStaticModel>();
        Assert.Equal("cool_box", Assert.IsType<GameSpin>(catalog.GetGachaSpin("cool")).texture);
        var user = ServerHelpers.Container.Resolve<UserController>();
        var spins = ServerHelpers.Container.Resolve<GachaSpinSystem>();
        int gems = user.GetResourceAmount("gems"), supplies = user.GetResourceAmount("supplies");

        GachaPrizesModel[] won = null;
        int error = 0;
        spins.LaunchSpin("cool", p => won = p, e => error = e);
        Engine.StepUntil(() => won != null || error != 0, 300);
        Assert.Equal(new[] { "survivor", "supplies" }, won.Select(p => p.id));
        Assert.Equal("cool", Server.Instance.Received.Last().Value["SpinId"]);
        Assert.Equal(gems - 10, user.GetResourceAmount("gems"));
        Assert.Equal(supplies + 100, user.GetResourceAmount("supplies"));

        spins.LaunchSpin("old", p => won = null, e => error = e);
        Assert.Equal(ErrorCodes.SpinNotActive, error);
        spins.LaunchSpin("none", p => won = null, e => error = e);
        Assert.Equal(ErrorCodes.SpinNotFound, error);

        error = 0;
        File.WriteAllText(Path.Combine(Server.Instance.DataFolder, "GachaService", "Spin.json"), "{\"errorCode\":" + ErrorCodes.SpinInvalidDate + "}");
        spins.LaunchSpin("cool", p => won = null, e => error = e);
        Engine.StepUntil(() => error != 0, 300);
        Assert.Equal(ErrorCodes.SpinInvalidDate, error);
        Assert.Equal(gems - 10, user.GetResourceAmount("gems"));
        Assert.NotNull(won);
      }, "login", LoginWithSpins(), "GachaService/Spin", ServerHelpers.Shipped("GachaService/Spin"));
    }
      static void Set(object target, string field, object value)
    {
      target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>A label widget of type T with its private icon and texts set, as the inspector does.</summary>
    static T Label<T>(Transform parent, string name, params string[] texts) where T : Component
    {
      var go = new GameObject(name);
      go.transform.SetParent(parent);
      var label = go.AddComponent<T>();
      Set(label, "_resourceIcon", Scenes.Child(go.transform, "Icon").AddComponent<Image>());
      foreach (var text in texts) Set(label, text, Scenes.Child(go.transform, text).AddComponent<TextMeshProUGUI>());
      return label;
    }

    [Fact]
    public void AGachaItemWidgetShowsItsOfferAndItsPriceButtonBuysThroughTheConfirmationTheLoadingPopupAndThePrizeMenu()
    {
      ServerHelpers.WithData(() =>
      {
        Game.Boot();
        var catalog = ServerHelpers.Container.Resolve<GameStaticModel>();
        var go = new GameObject("StoreGachaItemWidget");
        go.SetActive(false);
        var widget = go.AddComponent<StoreGachaItemWidget>();
        var name = new GameObject("Name").AddComponent<TextMeshProUGUI>();
        Set(widget, "_nameLabel", name);
        var price = Label<ResourceRelatedLabel>(go.transform, "Price", "_amountLabel");
        Set(widget, "_priceLabel", price);
        Set(widget, "_guaranteedResourceLabel", Label<ResourceRelatedLabel>(go.transform, "Guaranteed", "_amountLabel"));
        var guaranteed = Label<RarityRelatedLabel>(go.transform, "Character0", "_amountLabel", "_rarityLabel");
        Set(widget, "_guaranteedCharacterLabels", new[] { guaranteed, Label<RarityRelatedLabel>(go.transform, "Character1", "_amountLabel", "_rarityLabel") });
        Set(widget, "_totalAmountLabel", Label<RarityRelatedLabel>(go.transform, "Total", "_amountLabel", "_rarityLabel"));
        Set(widget, "_featuredImage", new GameObject("Featured").AddComponent<Image>());
        var main = Object.FindObjectsOfType<Zenject.SceneContext>().First(c => c.gameObject.scene.name == Scenes.Main).Container;
        foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true)) main.Inject(c);
        widget.GachaModel = (GameSpin)catalog.GetGachaSpin("cool");
        widget.GachaModel.start_date = new System.DateTime(2000, 1, 1);
        widget.GachaModel.end_date = new System.DateTime(2100, 1, 1);
        widget.GachaModel.guaranteed_characters_amount = new[] { 1 };
        widget.GachaModel.guaranteed_characters_rarity = new[] { "Epic" };
        go.SetActive(true);
        Engine.Step();
        Assert.Equal("gems", price.transform.Find("Icon").GetComponent<Image>().sprite.name);
        // The price is coloured as its resource, the guaranteed character as its rarity.
        var colors = ServerHelpers.Container.Resolve<Zaltanix.Core.Game.Utils.IColorLibrary>();
        Assert.Equal(colors.GetAssociatedColor("gems"), price.transform.Find("_amountLabel").GetComponent<TextMeshProUGUI>().color);
        Assert.Equal(colors.GetAssociatedColor("Epic"), guaranteed.transform.Find("_rarityLabel").GetComponent<TextMeshProUGUI>().color);
        Assert.NotEqual(colors.GetAssociatedColor("gems"), colors.GetAssociatedColor("Epic"));
        Assert.True(guaranteed.gameObject.activeSelf);
        Assert.False(go.transform.Find("Character1").gameObject.activeSelf);

        widget.OnPriceButtonClicked();
        Engine.Steps(5);
        var confirmation = UI.Provider.GetMenuNow<ConfirmationPopup>(UIScenes.Confirmation);
        Assert.True(confirmation.IsVisible);
        Assert.Equal("10", confirmation.transform.Find("Cost/Amount").GetComponent<TextMeshProUGUI>().text);
        confirmation.transform.Find("AcceptButton").GetComponent<Button>().Press();
        var prizes = UI.Provider.GetMenuNow<GachaPrizeMenu>(StoreScenes.GachaPrize);
        Assert.True(Engine.StepUntil(() => prizes.IsVisible, 300));
        Engine.Steps(5);
        Assert.False(UI.Provider.GetMenuNow<LoadingPopup>(StoreScenes.Loading).IsVisible);
        Assert.Equal(GachaPrizeMenu.EPack.Pack5, prizes.Pack);
        Assert.Equal("100", prizes.transform.Find("Prize1/Amount").GetComponent<TextMeshProUGUI>().text);
        Assert.False(prizes.transform.Find("Prize2").gameObject.activeSelf);
        Assert.Equal(40, ServerHelpers.Container.Resolve<UserController>().GetResourceAmount("gems"));

        // An offer out of its dates is not bought: the confirmation says so, with no cancel button.
        widget.GachaModel.end_date = new System.DateTime(2001, 1, 1);
        widget.OnPriceButtonClicked();
        Engine.Steps(5);
        confirmation.transform.Find("AcceptButton").GetComponent<Button>().Press();
        Engine.Steps(5);
        Assert.True(confirmation.IsVisible);
        Assert.False(confirmation.cancelButton.activeSelf);
        Assert.Equal("UI_GACHA_SHOP_ITEM_WIDGET_ERROR_NOT_AVAILABLE", confirmation.descriptionLabel.text);
      }, "login", LoginWithSpins(), "GachaService/Spin", ServerHelpers.Shipped("GachaService/Spin"));
    }
  }
}
