/*
 * Checks how the login answer fills the static catalog and the player's dynamic model, using
 * WithData to replace the login answer. A saved catalog comes back after a restart, a second login
 * merges into the existing objects, and an unreadable saved cache empties the crc list.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using zaltanix.corebase;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class ModelTests
  {
    /// <summary>
    /// A login answer with no catalog, so any catalog seen afterwards has to come from what an
    /// earlier boot saved.
    /// </summary>
    const string LoginWithoutCatalog = "{ \"session\": \"s2\", \"id_user\": \"player1\", \"user\": { \"resources\": { \"gold\": 1 } } }";

    [Fact]
    public void TheCatalogALoginSavedIsRestoredOnTheNextStart()
    {
      Game.Boot();
      WithData(() =>
      {
        // The first boot saved the shipped catalog. keepPrefs preserves it, while this boot's
        // login sends none.
        Game.Boot(keepPrefs: true);
        var catalog = Container.Resolve<Zaltanix.Game.GameStaticModel>();
        Assert.Equal("gems", catalog.GetPremiumResourceId());
        Assert.NotNull(catalog.GetItem("knife"));
        Assert.Equal("1", catalog.GetCrc("resources"));
      }, "login", LoginWithoutCatalog);
    }

    [Fact]
    public void TheLoginFillsThePlayerStateAndASecondAnswerMergesIntoTheSameObjects()
    {
      Game.Boot();
      var player = Container.ResolveId<Zaltanix.Game.GameDynamicModel>("localplayer");
      Assert.Same(player, Container.ResolveId<IGameDynamicModel>("localplayer"));
      var scrap = player.GetItem("i2");
      var mainPlayer = player.GetCharacter("MAIN_PLAYER");
      Assert.Equal(10, scrap.quantity);
      Assert.Equal(1, mainPlayer.level);
      Assert.Equal("i1", player.GetInventory("inv1").GetSlotByPosition(0).itemId);
      Assert.Equal(0, player.GetProgressLevel("TUTORIAL"));
      Assert.Equal(-1, player.GetProgressLevel("arena_1"));

      // The second answer differs only in item i2's quantity, 10 to 7, and the soldier's level, 1
      // to 2.
      string second = Shipped("login").Replace("\"quantity\": 10", "\"quantity\": 7").Replace("\"templateId\": \"soldier\", \"level\": 1 },\n    \"characters\"", "\"templateId\": \"soldier\", \"level\": 2 },\n    \"characters\"");
      WithData(() =>
      {
        Container.Resolve<zaltanix.coreserver.CoreServerSettings>().url = Zaltanix.Host.Server.Instance.Url;
        // The sync error makes the game log in again, now against the replaced answer at the
        // running server's url.
        Container.Resolve<Zaltanix.Kernel.IMessageBusGlobalSubscriber>().Notify<Zaltanix.Kernel.SyncErrorEvent>(new Zaltanix.Kernel.SyncErrorEvent(1));
        Engine.Steps(60);
      }, "login", second);

      // The same instances now hold the new values, so references kept elsewhere stay current.
      Assert.Same(scrap, player.GetItem("i2"));
      Assert.Equal(7, scrap.quantity);
      Assert.Same(mainPlayer, player.GetCharacter("MAIN_PLAYER"));
      Assert.Equal(2, mainPlayer.level);
    }

    [Fact]
    public void AnUnreadableCacheLogsAndEmptiesTheCrcList()
    {
      Game.FreshPrefs();
      // Truncated JSON for the saved static data.
      ObscuredPrefs.SetString("gameData", "{ \"crcList\": { \"resources\": \"1\" }, \"resources\": { \"gold\": ");
      WithData(() =>
      {
        Game.Boot(keepPrefs: true);
        Assert.True(Game.Logged("UNABLE TO DESERIALIZE GAME STATIC DATA CONTENT. FORCING RELOAD."));
        Assert.Empty(Container.Resolve<Zaltanix.Game.GameStaticModel>().crcList);
      }, "login", LoginWithoutCatalog);
    }
  }
}
