/*
 * Drives gacha spins through the server data helpers and through the store UI.
 * ServerHelpers.WithData serves the given JSON replies for named requests while its body runs. The
 * tests resolve the catalog, user and spin system from ServerHelpers.Container, then step the
 * engine until the asynchronous server answer arrives. The UI test walks the shop by object paths
 * and clicks, checking the price, the confirmation, the prize menu and the resource balances.
 */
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
using Zaltanix.Zombies.UI.Menus;
using GameSpin = Zaltanix.Zombies.Model.Gachas.GachaSpinStaticModel;

namespace ZaltanixTests
{
  public class StoreTests
  {
    /// <summary>
    /// Returns the shipped login with one extra spin, "old", marked inactive, so the test has a
    /// spin that exists but cannot run.
    /// </summary>
    static string LoginWithSpins()
    {
      var login = JObject.Parse(ServerHelpers.Shipped("login"));
      login["staticData"]["spins"]["old"] = JObject.Parse(@"{ ""id"": ""old"", ""active"": false, ""resource"": ""gems"", ""amount"": 10 }");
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
        // The spin answers asynchronously; stepping stops at the first success or error, within
        // 300 steps.
        spins.LaunchSpin("cool", p => won = p, e => error = e);
        Engine.StepUntil(() => won != null || error != 0, 300);
        Assert.Equal(new[] { "survivor", "supplies" }, won.Select(p => p.id));
        // The last request sent to the server names the spin in SpinId.
        Assert.Equal("cool", Server.Instance.Received.Last().Value["SpinId"]);
        // The 10-gem price is taken and the 100-supply prize is credited only after the server
        // answer.
        Assert.Equal(gems - 10, user.GetResourceAmount("gems"));
        Assert.Equal(supplies + 100, user.GetResourceAmount("supplies"));

        // Inactive and unknown spins fail at once, with no stepping, each with its own error code.
        spins.LaunchSpin("old", p => won = null, e => error = e);
        Assert.Equal(ErrorCodes.SpinNotActive, error);
        spins.LaunchSpin("none", p => won = null, e => error = e);
        Assert.Equal(ErrorCodes.SpinNotFound, error);

        error = 0;
        // Rewrites the Spin reply file to carry an error code, so the next spin reaches the server
        // and fails there.
        File.WriteAllText(Path.Combine(Server.Instance.DataFolder, "GachaService", "Spin.json"), "{\"errorCode\":" + ErrorCodes.SpinInvalidDate + "}");
        spins.LaunchSpin("cool", p => won = null, e => error = e);
        Engine.StepUntil(() => error != 0, 300);
        Assert.Equal(ErrorCodes.SpinInvalidDate, error);
        // The failed spin leaves gems unchanged and never calls the success callback, so won still
        // holds the earlier prizes rather than null.
        Assert.Equal(gems - 10, user.GetResourceAmount("gems"));
        Assert.NotNull(won);
      }, "login", LoginWithSpins(), "GachaService/Spin", ServerHelpers.Shipped("GachaService/Spin"));
    }
    /// <summary>
    /// Reads the TextMeshPro text at a scene path; a missing path ends in a NullReferenceException.
    /// </summary>
    static string Text(string path) { return GameObject.Find(path).GetComponent<TextMeshProUGUI>().text; }

    [Fact]
    public void TheShopListsTheSpinsAndBuyingOneWithEnoughGemsShowsThePrizeAndWithTooFewOffersGems()
    {
      Game.Boot();
      // Opens the shop through the UI game event, then lets ten frames pass so its spin widgets
      // are built.
      Program.Run("send UI OnGameEvent M_Shop");
      Program.Run("frames 10");
      Assert.Equal("Cool box", Text("cool/Name"));
      Assert.Equal("10", Text("cool/PriceButton/Amount"));
      Assert.Equal("Rare", Text("cool/GuaranteedCharacter/Rarity"));
      Assert.Equal("Very cool box", Text("very_cool/Name"));
      // The price is coloured as its resource, the guaranteed character as its rarity.
      var colors = ServerHelpers.Container.Resolve<Zaltanix.Core.Game.Utils.IColorLibrary>();
      Assert.Equal(colors.GetAssociatedColor("gems"), GameObject.Find("cool/PriceButton/Amount").GetComponent<TextMeshProUGUI>().color);
      Assert.Equal(colors.GetAssociatedColor("Rare"), GameObject.Find("cool/GuaranteedCharacter/Rarity").GetComponent<TextMeshProUGUI>().color);
      Assert.NotEqual(colors.GetAssociatedColor("gems"), colors.GetAssociatedColor("Rare"));

      int bought = 0;
      // Counts calls of the widget's purchase-success action, to show it fires once for the bought
      // spin.
      GameObject.Find("cool").GetComponent<Zaltanix.Zombies.UI.Widgets.StoreGachaItemWidget>().OnPurchaseSuccessAction = () => bought++;
      Program.Run("click cool/PriceButton");
      Assert.Equal("Confirm the purchase?", Text("UI_ConfirmationPopup/Description"));
      Assert.Equal("10", Text("UI_ConfirmationPopup/Cost/Amount"));
      // After acceptance the prize menu opens in the Pack5 layout with a single prize row, and 40
      // gems remain.
      Program.Run("click UI_ConfirmationPopup/AcceptButton");
      var prizes = UI.Provider.GetMenuNow<GachaPrizeMenu>(StoreScenes.GachaPrize);
      Assert.True(Engine.StepUntil(() => prizes.IsVisible, 300));
      Program.Run("frames 5");
      // The loading popup shown during the request is hidden again once the prizes are visible.
      Assert.False(UI.Provider.GetMenuNow<LoadingPopup>(StoreScenes.Loading).IsVisible);
      Assert.Equal(GachaPrizeMenu.EPack.Pack5, prizes.Pack);
      Assert.Equal("100", Text("UI_GachaPrizeMenu/Prize1/Amount"));
      Assert.Null(GameObject.Find("UI_GachaPrizeMenu/Prize2"));
      Assert.Equal(40, ServerHelpers.Container.Resolve<UserController>().GetResourceAmount("gems"));
      Assert.Equal(1, bought);
      Program.Run("click UI_GachaPrizeMenu/CloseButton");
      // Closing the prize menu hides it within 30 steps.
      Assert.True(Engine.StepUntil(() => !prizes.IsVisible, 30));

      // Buying very_cool next leaves the BuyPremium element visible, which is the path taken when
      // gems fall short.
      Program.Run("click very_cool/PriceButton");
      Program.Run("click UI_ConfirmationPopup/AcceptButton");
      Program.Run("frames 10");
      Assert.Contains(BaseCampScenes.BuyPremium, DoozyUI.UIManager.GetVisibleUIElementElementNames());

      // An offer out of its dates is not bought: the confirmation says so, with no cancel button.
      ServerHelpers.Container.Resolve<GameStaticModel>().GetGachaSpin("cool").end_date = new System.DateTime(2001, 1, 1);
      Program.Run("click cool/PriceButton");
      Program.Run("click UI_ConfirmationPopup/AcceptButton");
      Assert.Equal("This offer is not available", Text("UI_ConfirmationPopup/Description"));
      Assert.Null(GameObject.Find("UI_ConfirmationPopup/CancelButton"));
      // The refused out-of-date purchase leaves the gem balance unchanged.
      Assert.Equal(40, ServerHelpers.Container.Resolve<UserController>().GetResourceAmount("gems"));
    }
  }
}
