/*
 * Runs store purchases and in-game purchases against the test server and the stub store, analytics
 * and attribution recorders. BuyGems waits for the native products, clears the recorders, can make
 * the stub store pay, and then buys gems_small, waiting for its result and, on success, for the
 * TestTid verification to answer. The tests pass WithData command keys followed by reply bodies.
 * InAppCommands filters the recorded requests down to InAppService ones, so tests can check which
 * verification calls went out and in what order.
 */
using System.Linq;
using GameAnalyticsSDK;
using Prime31;
using UnityEngine;
using Xunit;
using Zaltanix.Host;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.inapp;
using zaltanix.kernel;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class InAppTests
  {
    static string[] InAppCommands()
    {
      // Requests stay in the order received, and the key is the command path.
      return Server.Instance.Received.Select(r => r.Key).Where(k => k.StartsWith("InAppService/")).ToArray();
    }

    /// <summary>Buys the catalog's gem pack through the booted IInAppSystem, once its products are loaded.</summary>
    static PURCHASE_RESULT? BuyGems(bool pay)
    {
      var inApp = Container.Resolve<IInAppSystem>();
      // If the products are not loaded within 20 steps, the test fails here.
      Assert.True(Engine.StepUntil(() => Container.Resolve<INativeInAppSystem>().areNativeInAppsLoaded, 20));
      GameAnalytics.sent.Clear();
      Server.Instance.Received.Clear();
      // Without this the stub store answers the purchase as unpaid.
      if (pay) GoogleIAB.PayNextPurchase();
      // Recording starts before the purchase so the verification's OK event cannot be missed.
      var oks = Record<OnCallBaseOk>();
      PURCHASE_RESULT? result = null;
      inApp.Purchase(Container.Resolve<Zaltanix.Game.GameStaticModel>().GetInApp("gems_small"), "shop", r => result = r);
      // The inactivity check is already off when Purchase returns, before any frame runs.
      Assert.True(Container.Resolve<RestartManager>().isInactivityCheckDisabled);
      Assert.True(Engine.StepUntil(() => result != null, 60));
      // The verification answers after the purchase's callback.
      if (result == PURCHASE_RESULT.SUCCESS)
        Assert.True(Engine.StepUntil(() => oks.Any(e => ((OnCallBaseOk)e).call is CallTestTid), 20));
      return result;
    }

    [Fact]
    public void TheStoreAnswersUnpaidSoAPurchaseFailsAndGrantsNothing()
    {
      Game.Boot();
      int calls = 0;
      var inApp = Container.Resolve<IInAppSystem>();
      Engine.StepUntil(() => Container.Resolve<INativeInAppSystem>().areNativeInAppsLoaded, 20);
      AppsFlyer.sent.Clear();
      Server.Instance.Received.Clear();
      var gems = Container.Resolve<Zaltanix.Game.GameStaticModel>().GetInApp("gems_small");
      // The second purchase is asked for while the first is pending, and its callback never runs,
      // so calls ends at 1 and not 101.
      inApp.Purchase(gems, "shop", r => calls++);
      inApp.Purchase(gems, "shop", r => calls += 100);
      Assert.True(Engine.StepUntil(() => calls > 0, 60));
      // Five extra frames give a late callback the chance to show up.
      Engine.Steps(5);

      Assert.Equal(1, calls);
      Assert.Equal(PURCHASE_RESULT.ERROR, inApp.lastPurchaseResult);
      // Only one initiated-checkout event is sent, yet the store log shows two unpaid answers.
      Assert.Equal("af_initiated_checkout af_content_type=Gems,af_content_id=gems_small,af_currency=EUR,af_quantity=1,af_revenue=1.99,af_payment_info_available=True",
        Assert.Single(AppsFlyer.sent));
      Assert.Equal(2, Debug.lines.Count(l => l.Contains("#GoogleIAB# purchase com.zaltanix.gems_small unpaid")));
      // An unpaid purchase sends no server call and consumes nothing, and the inactivity check is
      // back on afterwards.
      Assert.Empty(InAppCommands());
      Assert.Empty(GoogleIAB.consumed);
      Assert.False(Container.Resolve<RestartManager>().isInactivityCheckDisabled);
    }

    [Fact]
    public void APaidPurchaseIsVerifiedByTheServerAndTracked()
    {
      WithData(() =>
      {
        Game.Boot();
        Assert.Equal(PURCHASE_RESULT.SUCCESS, BuyGems(true));
        Assert.Equal(new[] { "InAppService/InApp", "InAppService/TestTid" }, InAppCommands());
        var inAppCall = Server.Instance.Received.First(r => r.Key == "InAppService/InApp").Value;
        Assert.Equal("gems_small", inAppCall["inApp"]);
        Assert.Contains("com.zaltanix.gems_small", inAppCall["receipt"]);
        Assert.StartsWith("signature-", inAppCall["key"]);
        // The tid from the InApp reply is sent on in the TestTid call.
        Assert.Equal("GPA-42", Server.Instance.Received.Last().Value["tid"]);
        // The business event carries 199, that is 1.99 EUR in cents, followed by a source of 100
        // gems.
        Assert.Equal(new[] { "business EUR 199 Gems gems_small shop", "resource Source gems 100 Gems gems_small" }, GameAnalytics.sent);
        Assert.Equal(new[] { "com.zaltanix.gems_small" }, GoogleIAB.consumed);
        Assert.False(Container.Resolve<RestartManager>().isInactivityCheckDisabled);
      }, "login", Shipped("login"), "InAppService/InApp", "{ \"tid\": \"GPA-42\" }", "InAppService/TestTid", "{ \"v\": true }");
    }

    [Fact]
    public void AServerRefusalFailsAPaidPurchaseAndAnUnverifiedOneSendsNoEvents()
    {
      WithData(() =>
      {
        Game.Boot();
        // A reply with an errorCode turns a paid purchase into ERROR, with no TestTid and no
        // events.
        Assert.Equal(PURCHASE_RESULT.ERROR, BuyGems(true));
        Assert.Equal(new[] { "InAppService/InApp" }, InAppCommands());
        Assert.Empty(GameAnalytics.sent);
      }, "login", Shipped("login"), "InAppService/InApp", "{ \"errorCode\": 7 }");

      // Booted without the scripted replies, the purchase still succeeds, but no events are sent
      // because it is not verified.
      Game.Boot();
      Assert.Equal(PURCHASE_RESULT.SUCCESS, BuyGems(true));
      Assert.Equal(new[] { "InAppService/InApp", "InAppService/TestTid" }, InAppCommands());
      Assert.Empty(GameAnalytics.sent);
    }

    /// <summary>
    /// Boots on every call, so each purchase starts with a fresh game and cleared analytics.
    /// </summary>
    static PURCHASE_RESULT? BuyMaterials()
    {
      Game.Boot();
      GameAnalytics.sent.Clear();
      PURCHASE_RESULT? result = null;
      Container.Resolve<IInGameSystem>().Purchase(Container.Resolve<Zaltanix.Game.GameStaticModel>().GetInGame("materials_pack"), r => result = r);
      Assert.True(Engine.StepUntil(() => result != null, 20));
      Assert.Equal("materials_pack", Server.Instance.Received.Last(r => r.Key == "InAppService/InGame").Value["inGame"]);
      return result;
    }

    [Fact]
    public void AnInGamePurchaseIsConfirmedByTheServerAndTracked()
    {
      Assert.Equal(PURCHASE_RESULT.SUCCESS, BuyMaterials());
      // A sink of 10 gems comes before the source of 100 materials.
      Assert.Equal(new[] { "resource Sink gems 10 Materials materials_pack", "resource Source materials 100 Materials materials_pack" }, GameAnalytics.sent);

      WithData(() =>
      {
        // Error code 3 from the server gives ERROR and sends no events.
        Assert.Equal(PURCHASE_RESULT.ERROR, BuyMaterials());
        Assert.Empty(GameAnalytics.sent);
      }, "login", Shipped("login"), "InAppService/InGame", "{ \"errorCode\": 3 }");
    }
  }
}
