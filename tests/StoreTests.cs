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
  }
}
