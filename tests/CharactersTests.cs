using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Kernel;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Systems;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class CharactersTests
  {
    static Character Find(string id) { return Container.Resolve<IWarehouse<Character>>().Find(id); }

    [Fact]
    public void LevelUpRaisesTheLevelTakesTheShownFragmentsAndSendsTheCall()
    {
      Game.Boot();
      var player = Container.ResolveId<GameDynamicModel>("localplayer");
      var errors = Record<SyncErrorEvent>();
      var soldier = Find("char1");
      Assert.Equal(3, soldier.FragmentsRequired);
      bool done = false;
      Container.Resolve<CharacterSystem>().LevelUp("char1", () => done = true);
      Assert.Equal(2, soldier.Level);
      Assert.Equal(0, player.GetItemQuantity("soldier_fragment"));
      Assert.Equal(4, soldier.FragmentsRequired);
      Engine.StepUntil(() => done);
      Assert.Empty(errors);
    }

    [Fact]
    public void ALevelUpTheServerRefusesRaisesSyncErrorOnlyWhenConfigured()
    {
      foreach (bool restart in new[] { true, false })
      {
        WithData(() =>
        {
          Game.Boot();
          var errors = Record<SyncErrorEvent>();
          bool done = false;
          var soldier = Find("char1");
          Container.Resolve<CharacterSystem>().LevelUp("char1", () => done = true);
          Assert.Equal(2, soldier.Level);
          Engine.Steps(5);
          Assert.False(done);
          Assert.Equal(restart ? 1 : 0, errors.Count);
          // The restart logs in again and reloads the server's level; without it the local one stays.
          Assert.Equal(restart ? 1 : 2, soldier.Level);
        }, "login", Shipped("login").Replace("\"restart_on_sync_error\": true", "\"restart_on_sync_error\": " + (restart ? "true" : "false")),
          "CharacterService/LevelUp", "{ \"errorCode\": 4 }");
      }
    }
  }
}
