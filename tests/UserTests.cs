/*
 * Checks the user controller's resource ledger after boot: adding, spending and local
 * subscriptions, then premium conversion priced by the building system. It also checks the server
 * side of a conversion. Server.Instance.Received lists the calls the game sent, and WithData
 * supplies canned replies, here an error code for ConvertResource.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Host;
using Zaltanix.Kernel;
using zaltanix.buildings;
using zaltanix.corebase.user;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class UserTests
  {
    [Fact]
    public void ResourcesAreAddedSpentAndWatched()
    {
      Game.Boot();
      var user = Container.Resolve<UserController>();
      int seen = -1;
      var subscription = user.SubscribeLocal("supplies", v => seen = v);

      // Supplies start at 500: 500 + 20 = 520, then 520 - 50 = 470. Each call returns the new
      // amount and notifies the subscriber.
      Assert.Equal(520, user.AddResourceAmount("supplies", 20));
      Assert.Equal(520, seen);
      Assert.Equal(470, user.SpendResource("supplies", 50));
      Assert.Equal(470, seen);
      // An unknown resource yields no subscription (null) and an amount of 0.
      Assert.Null(user.SubscribeLocal("unknown", v => { }));
      Assert.Equal(0, user.GetResourceAmount("unknown"));

      user.UnSubscribeLocal(subscription);
      user.AddResourceAmount("supplies", 1);
      // After unsubscribing, the added 1 no longer reaches seen.
      Assert.Equal(470, seen);
    }

    [Fact]
    public void PremiumConvertsToAResourceOnlyWhenItCoversThePriceAndTheCallIsSent()
    {
      Game.Boot();
      var user = Container.Resolve<UserController>();
      int price = Container.Resolve<BuildingSystem>().GetPremiumForResource("supplies", 100);
      // Adjusts gems to exactly price - 1, whatever amount boot gave.
      user.AddResourceAmount("gems", price - 1 - user.GetResourceAmount("gems"));

      // One gem short: the conversion is refused and gems are untouched.
      Assert.False(user.ConvertResourcesFromPremium("gems", "supplies", 100));
      Assert.Equal(price - 1, user.GetResourceAmount("gems"));

      user.AddResourceAmount("gems", 1);
      Assert.True(user.ConvertResourcesFromPremium("gems", "supplies", 100));
      // Spending exactly the price leaves 0 gems, and supplies go from 500 to 600.
      Assert.Equal(0, user.GetResourceAmount("gems"));
      Assert.Equal(600, user.GetResourceAmount("supplies"));
      // The request is sent only after frames pass.
      Engine.Steps(2);
      var sent = Server.Instance.Received.Last();
      Assert.Equal("UserService/ConvertResource", sent.Key);
      Assert.Equal("100", sent.Value["amount"]);
      Assert.Equal("supplies", sent.Value["resource"]);
    }

    [Fact]
    public void ARefusedConversionRaisesSyncErrorAndTheGameRestarts()
    {
      WithData(() =>
      {
        Game.Boot();
        var errors = Record<SyncErrorEvent>();
        Debug.lines.Clear();
        // The local conversion succeeds at once; the refusal arrives with the reply.
        Assert.True(Container.Resolve<UserController>().ConvertResourcesFromPremium("gems", "supplies", 1));
        Engine.Steps(60);

        // Exactly one sync error is raised. The game then logs in again, and gems are back at the
        // login's 50.
        Assert.Single(errors);
        Assert.True(Game.Logged("Logged in as player1"));
        Assert.Equal(50, Container.Resolve<UserController>().GetResourceAmount("gems"));
      }, "login", Shipped("login"), "UserService/ConvertResource", "{ \"errorCode\": 9 }");
    }
  }
}
