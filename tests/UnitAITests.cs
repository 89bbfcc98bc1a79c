using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  /// <summary>Units in the main scene: shown from the characters' pools, walking, patrolling, fighting.</summary>
  public class UnitAITests
  {
    static Character Find(string id) { return Container.Resolve<IWarehouse<Character>>().Find(id); }
    static Faction Player { get { return UI.Container.ResolveId<Faction>("player"); } }

    /// <summary>Shows the character from its template's pool, on the walking line at x.</summary>
    static CharacterView Show(Character character, Faction faction, float x)
    {
      character.Faction = faction;
      var view = (CharacterView)UI.Container.Resolve<CharactersController>().Show(character.TemplateId, character);
      view.MovementController.Teleport(new Vector3(x, 0, -2.5f), Quaternion.identity);
      return view;
    }

    [Fact]
    public void AShownCharacterCarriesItsWeaponInItsSidesColourWithItsTreeRunningAndPatrolsItsRoom()
    {
      Game.Boot();
      var view = Show(Find("char1"), Player, 0);
      Assert.Equal("rifle", view.weaponViews.Single().Model.Template.weapon_id);
      Assert.Same(view.WeaponPivots[0], view.weaponViews[0].transform.parent);
      Assert.Equal(Color.green, view.ModelContainer.GetComponent<Renderer>().material.color);
      Assert.True(view.AiController.BehaviorTree.IsRunning);
      Assert.Equal(120, view.Health.CurrentLife);

      view.StartPatrol();
      Assert.True(view.MovementController.Patrolling);
      var xs = new System.Collections.Generic.List<float>();
      for (int i = 0; i < 600 && xs.Count < 3; i++)
      {
        Engine.Step();
        float x = Mathf.Round(view.transform.position.x);
        if (!view.MovementController.IsOnMovement && (xs.Count == 0 || xs.Last() != x)) xs.Add(x);
      }
      Assert.Equal(new[] { -1f, 5f, -1f }, xs);
    }
  }
}
