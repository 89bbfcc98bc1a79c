using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;
using zaltanix.corebase;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class ModelTests
  {
    const string LoginWithoutCatalog = "{ \"session\": \"s2\", \"id_user\": \"player1\", \"user\": { \"resources\": { \"gold\": 1 } } }";

    [Fact]
    public void TheCatalogALoginSavedIsRestoredOnTheNextStart()
    {
      Game.Boot();
      WithData(() =>
      {
        Game.Boot(keepPrefs: true);
        var catalog = Container.Resolve<Zaltanix.Game.GameStaticModel>();
        Assert.Equal("gems", catalog.GetPremiumResourceId());
        Assert.NotNull(catalog.GetItem("knife"));
        Assert.Equal("1", catalog.GetCrc("resources"));
      }, "login", LoginWithoutCatalog);
    }

    [Fact]
    public void AnUnreadableCacheLogsAndEmptiesTheCrcList()
    {
      Game.FreshPrefs();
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
