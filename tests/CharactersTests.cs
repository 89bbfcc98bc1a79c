/*
 * Tests for characters and their combat parts. Most tests boot the game through the host, resolve
 * systems and models from the container, drive frames with Engine and assert on models, views and
 * the log. Others reset the engine and build bare GameObjects around the one component under test.
 * Some tests swap server answers with WithData, which takes pairs of name and body, such as a
 * login with one flag changed or a LevelUp answer carrying an error code. The battle tests reuse
 * the BattleTests helpers, so they rely on the tutorial arena's data.
 */
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Kernel;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.UI.Widgets;
using UnityEngine.UI;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Skills.Values;
using Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours.Images;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Behaviours.Particles;
using static ZaltanixTests.ServerHelpers;
using Zaltanix.Host;
using Zaltanix.Zombies.Views.Characters;

namespace ZaltanixTests
{
  public class CharactersTests
  {
    /// <summary>
    /// Looks a character up by id in the character warehouse that the container holds.
    /// </summary>
    static Character Find(string id) { return Container.Resolve<IWarehouse<Character>>().Find(id); }

    [Fact]
    public void LevelUpRaisesTheLevelTakesTheShownFragmentsAndSendsTheCall()
    {
      Game.Boot();
      var player = Container.ResolveId<GameDynamicModel>("localplayer");
      var errors = Record<SyncErrorEvent>();
      var soldier = Find("char1");
      // In the shipped login, char1 at level 1 needs 3 fragments.
      Assert.Equal(3, soldier.FragmentsRequired);
      // Item i3 is the stack counted as soldier_fragment: the 10 set here drops to 7 once the
      // level-up takes its 3, and the next level then needs 4.
      player.GetItem("i3").quantity = 10;
      bool done = false;
      // LevelUp applies the new level locally before the server answers, since level 2 shows
      // without a single step; the callback runs only once the call completes.
      Container.Resolve<CharacterSystem>().LevelUp("char1", () => done = true);
      Assert.Equal(2, soldier.Level);
      Assert.Equal(7, player.GetItemQuantity("soldier_fragment"));
      Assert.Equal(4, soldier.FragmentsRequired);
      // Steps until the server's answer runs the callback; no sync error may be recorded on the
      // way.
      Engine.StepUntil(() => done);
      Assert.Empty(errors);
    }

    [Fact]
    public void ALevelUpTheServerRefusesRaisesSyncErrorOnlyWhenConfigured()
    {
      // Runs the same refused level-up twice, with restart_on_sync_error on and off in the login,
      // each time with a LevelUp answer of errorCode 4.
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
          // Five frames let the refusal arrive; the callback is not run, and a SyncErrorEvent is
          // recorded only when restart is on.
          Engine.Steps(5);
          Assert.False(done);
          Assert.Equal(restart ? 1 : 0, errors.Count);
          // The restart logs in again and reloads the server's level; without it the local one stays.
          Assert.Equal(restart ? 1 : 2, soldier.Level);
        }, "login", Shipped("login").Replace("\"restart_on_sync_error\": true", "\"restart_on_sync_error\": " + (restart ? "true" : "false")),
          "CharacterService/LevelUp", "{ \"errorCode\": 4 }");
      }
    }
  
    /// <summary>A shown camp shows its characters in their rooms, on its side, patrolling: the player's soldier in the main
    /// scene, the rival's in the battle with its health bar shown. Once the squad breaks the door the rival's soldier fights
    /// it, and the bar follows the damage it takes.</summary>
    [Fact]
    public void TheCampsCharactersShowInTheirRoomsPatrolAndFightWithTheirHealthBars()
    {
      Game.Boot();
      var own = GameObject.Find("char1").GetComponent<CharacterView>();
      Assert.True(own.MovementController.Patrolling);
      // Green marks the player's side; the rival's soldier is painted red below.
      Assert.Equal(Color.green, own.ModelContainer.GetComponent<Renderer>().material.color);
      // On its room's floor, within its patrol's reach (a cell past each edge by PatrolOffsetNearDoors).
      Assert.Equal(own.GetAssignedPosition().y, own.Position.y);
      Assert.InRange(own.Position.x, -1, 8);

      // In the battle scene the rival's soldier patrols its own camp, further right, between x 23
      // and 32.
      BattleTests.FightTutorial();
      var rival = GameObject.Find("zombie-lvl0").GetComponent<CharacterView>();
      Assert.Equal(rival.GetAssignedPosition().y, rival.Position.y);
      Assert.InRange(rival.Position.x, 23, 32);
      Assert.True(rival.MovementController.Patrolling);
      Assert.Equal(Color.red, rival.ModelContainer.GetComponent<Renderer>().material.color);
      Assert.True(rival.HealthBar.gameObject.activeSelf);

      // After the deploy, char1 is the squad's view in the battle scene, so the test finds it
      // again by name.
      BattleTests.DeployAndTapTheWarehouse();
      var squad = GameObject.Find("char1").GetComponent<CharacterView>();
      Assert.Equal(Color.green, squad.ModelContainer.GetComponent<Renderer>().material.color);
      // The squad keeps firing, breaking the door on the way, until the rival's AI targets the
      // squad's unit.
      Assert.True(BattleTests.Shoot("char1", () => rival.AiController.TargeteableEntity.Value == squad.AiController));
      // One attack event from the rival soldier must hurt the squad within 30 frames.
      Program.Run("send zombie-lvl0/Model AttackStartAction");
      Assert.True(Engine.StepUntil(() => squad.Health.CurrentLife < squad.Health.MaxLife, 30));
      Assert.True(BattleTests.Shoot("char1", () => rival.Health.CurrentLife < rival.Health.MaxLife));
      // Thirty frames let the bar settle on current over max life, compared to three decimals.
      Program.Run("frames 30");
      Assert.Equal(rival.Health.CurrentLife / rival.Health.MaxLife, rival.HealthBar.primaryBar.value, 3);
    }

    [Fact]
    public void CooldownImageDrainsOverItsDurationThenFlashesOut()
    {
      Engine.Reset();
      var go = new GameObject("Cooldown");
      var image = go.AddComponent<CooldownImage>();
      image._mainImage = go.AddComponent<Image>();
      image._cooldownOverlayImage = new GameObject("Overlay").AddComponent<Image>();
      image._cooldownOverlayImage.color = new Color(0, 0, 0, 0.5f);
      image.flashDuration = 0.2f;
      Engine.Step();
      image.StartCooldown(3f);
      // After 45 frames of a 3 s cooldown the fill is checked near one half, so the test takes a
      // frame as about a thirtieth of a second; 91 frames in all pass the full 3 s and the fill
      // reaches 1.
      Engine.Steps(45);
      Assert.InRange(image._cooldownOverlayImage.fillAmount, 0.45f, 0.55f);
      Assert.True(image._cooldownOverlayImage.gameObject.activeSelf);
      Engine.Steps(46);
      Assert.Equal(1f, image._cooldownOverlayImage.fillAmount);
      // Ten frames cover the 0.2 s flash; after it the overlay hides, the main image is disabled
      // and the overlay's alpha is 0.
      Engine.Steps(10);
      Assert.False(image._cooldownOverlayImage.gameObject.activeSelf);
      Assert.False(image._mainImage.enabled);
      Assert.Equal(0f, image._cooldownOverlayImage.color.a);

      // A new cooldown brings the overlay back at once, with its alpha restored to the 0.5 set
      // before.
      image.StartCooldown(1f);
      Assert.Equal(0.5f, image._cooldownOverlayImage.color.a);
      Assert.True(image._cooldownOverlayImage.gameObject.activeSelf);
    }
  
    [Fact]
    public void ColorablesPaintTheirOwnCopyOrTheSharedMaterialOrTheParticlesOnceInitialized()
    {
      Engine.Reset();
      var shared = new Material((Material)null) { color = Color.white };
      // Each body starts inactive so its renderer and shared material are in place before a
      // component added afterwards runs on activation.
      GameObject Body(string name) { var g = new GameObject(name); g.SetActive(false); g.AddComponent<Renderer>().sharedMaterial = shared; return g; }
      var a = Body("A"); var single = a.AddComponent<MaterialColor>(); a.SetActive(true);
      var b = Body("B"); b.SetActive(true);
      // The default mode paints the renderer's own material copy, so the shared material stays
      // white.
      single.Paint(Color.red);
      Assert.Equal(Color.white, shared.color);
      Assert.Equal(Color.red, a.GetComponent<Renderer>().material.color);
      // Shared mode paints the shared material, so B, which has no component, turns blue while A's
      // copy stays red; InitialColor keeps the white read before any paint.
      var c = Body("C"); var all = c.AddComponent<MaterialColor>(); all.materialMode = MaterialColor.EMaterialMode.Shared; c.SetActive(true);
      all.Paint(Color.blue);
      Assert.Equal(Color.blue, b.GetComponent<Renderer>().sharedMaterial.color);
      Assert.Equal(Color.red, a.GetComponent<Renderer>().material.color);
      Assert.Equal(Color.white, all.InitialColor);

      var fx = new GameObject("Fx");
      var particles = fx.AddComponent<ParticleSystem>();
      var lifetime = particles.colorOverLifetime;
      var gradient = new Gradient();
      gradient.SetKeys(new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) }, new[] { new GradientAlphaKey(0.5f, 0.3f) });
      lifetime.color = gradient;
      var main = fx.AddComponent<ParticleMainColor>();
      var over = fx.AddComponent<ParticleOverLifetimeColor>();
      // Before Initialize, Paint leaves the particles' start color white.
      main.Paint(Color.green);
      Assert.Equal(Color.white, particles.main.startColor.color);
      main.Initialize(); over.Initialize();
      // Once initialized, both colors go green: the over-lifetime keys change color but keep their
      // times, and the alpha key stays at 0.3.
      main.Paint(Color.green); over.Paint(Color.green);
      Assert.Equal(Color.green, particles.main.startColor.color);
      var keys = particles.colorOverLifetime.color.gradient;
      Assert.Equal(new[] { Color.green, Color.green }, System.Array.ConvertAll(keys.colorKeys, k => k.color));
      Assert.Equal(1f, keys.colorKeys[1].time);
      Assert.Equal(0.3f, keys.alphaKeys[0].time);

      var icon = new GameObject("Icon"); icon.AddComponent<Image>();
      var colorable = icon.AddComponent<ColorableImage>();
      // With forceAlpha the painted color's alpha is replaced, so red becomes (1, 0, 0, 0.25).
      colorable.forceAlpha = true; colorable.alpha = 0.25f;
      colorable.Initialize();
      colorable.Paint(Color.red);
      Assert.Equal(new Color(1, 0, 0, 0.25f), icon.GetComponent<Image>().color);
    }
  
    [Fact]
    public void AWeaponIsShownFromThePoolOfItsIdAndTypeSeatedOnItsPivot()
    {
      Game.Boot();
      var viewPrefab = Assets.Prefab("rifle");
      viewPrefab.AddComponent<WeaponView>();
      var poolPrefab = Assets.Prefab("RiflePool");
      // The pool prefab holds an ObjectPool of rifle views and a GenericPooledController; it is
      // instantiated through UI.Container so Zenject injects it.
      poolPrefab.AddComponent<ObjectPool>().prefab = viewPrefab;
      poolPrefab.AddComponent<GenericPooledController>();
      var weapons = new GameObject("Weapons").AddComponent<WeaponController>();
      // The pool is keyed by weapon id and type joined by an underscore, as the logged key
      // bow_normal shows below.
      weapons.pools.Add(new PooledByTypeNode { type = "rifle_normal", Pool = UI.Container.InstantiatePrefab(poolPrefab).GetComponent<GenericPooledController>() });
      Engine.Step();

      var pivot = new GameObject("Pivot").transform;
      pivot.position = new Vector3(3, 1, 0);
      // Show takes a view from the matching pool and seats it under the pivot, at the pivot's
      // position.
      var view = weapons.Show(new Weapon(new WeaponStaticModel { weapon_id = "rifle", weapon_type = "normal" }), pivot);
      Assert.Same(pivot, view.transform.parent);
      Assert.Equal(pivot.position, view.transform.position);
      Assert.Equal("rifle", view.Model.Template.weapon_id);

      // With no pool for bow_normal, Show gives null and logs the missing key.
      Assert.Null(weapons.Show(new Weapon(new WeaponStaticModel { weapon_id = "bow", weapon_type = "normal" }), pivot));
      Assert.True(Game.Logged("bow_normal"));
    }
  
    /// <summary>
    /// A minimal faction holder whose faction the test sets directly.
    /// </summary>
    class Side : IFactionRelated { public Faction Faction { get; set; } }

    [Fact]
    public void FactionsAreFriendsEnemiesOrNeutral()
    {
      var player = new Faction(); var other = new Faction();
      var a = new Side { Faction = player }; var b = new Side { Faction = player }; var c = new Side { Faction = other }; var none = new Side();
      var factions = new FactionsSystem();
      Assert.True(factions.IsFriend(a, b) && !factions.IsEnemy(a, b));
      Assert.True(factions.IsEnemy(a, c) && !factions.IsFriend(a, c));
      // A side with no faction is neutral toward a faction's side and not the enemy of any side.
      Assert.True(factions.IsNeutral(a, none) && !factions.IsFriend(a, none) && !factions.IsEnemy(none, c));
    }

    [Fact]
    public void StatusesRunOutOrAreCancelledAndHealthDiesOnceAndIgnoresMeleeWhenImmune()
    {
      Engine.Reset();
      var unit = new GameObject("Unit");
      var status = unit.AddComponent<StatusEffectLogic>();
      var health = unit.AddComponent<HealthLogic>();
      var log = new System.Collections.Generic.List<string>();
      status.Initialize(s => { log.Add("+" + s); health.ApplyStatusEffect(s); }, s => { log.Add("-" + s); health.RemoveStatusEffect(s); });
      health.Initialize(100, 1, null, source => log.Add("hit by " + source.name), () => log.Add("dead"), true);

      status.Apply(StatusEffectLogic.EState.MELEEINMUNITY, 1f);
      // Applying the immunity a second time logs no second addition, as the log checked below
      // shows.
      status.Apply(StatusEffectLogic.EState.MELEEINMUNITY, 1f);
      // A melee hit is ignored while immune; the next, non-melee hit lands, so life goes from 100
      // to 70.
      health.ReceiveDamage(30, true, unit.transform);
      health.ReceiveDamage(30, false, unit.transform);
      Assert.Equal(70, health.CurrentLife);
      // Thirty-one frames pass the 1 s immunity, whose removal is logged; the next melee hit then
      // lands, bringing life from 70 to 40.
      Engine.Steps(31);
      Assert.False(status.Has(StatusEffectLogic.EState.MELEEINMUNITY));
      health.ReceiveDamage(30, true, unit.transform);
      Assert.Equal(40, health.CurrentLife);

      status.Apply(StatusEffectLogic.EState.STUNNED, 10f);
      status.CancelAllStatus();
      // Raising the maximum by 50 also raises current life, from 40 to 90; setting the maximum to
      // 60 then lowers current life to 60.
      health.IncreaseMaximumHealth(50);
      Assert.Equal(90, health.CurrentLife);
      health.UpdateMaximunHealth(60);
      Assert.Equal(60, health.CurrentLife);
      Assert.Equal(new[] { "+MELEEINMUNITY", "hit by Unit", "-MELEEINMUNITY", "hit by Unit", "+STUNNED", "-STUNNED" }, log);
      // After a fresh Initialize, an overkill of 150 and a further hit still log dead only once.
      health.Initialize(100, 1, null, source => { }, () => log.Add("dead"), true);
      health.ReceiveDamage(150, false, unit.transform);
      health.ReceiveDamage(1, false, unit.transform);
      Assert.Equal(1, log.FindAll(l => l == "dead").Count);
    }
  
    [Fact]
    public void SkillValuesAreFlatOrAFactorOfTheCharactersAttributeAtItsLevel()
    {
      Game.Boot();
      var soldier = Find("char1");
      var values = new[] { new Value(Value.EType.Flat, 3), new Value(Value.EType.StrengthFactor, 0.5f), new Value(Value.EType.HealthFactor, 0.1f),
        new Value(Value.EType.AttackSpeedFactor, 2), new Value(Value.EType.MovementSpeedFactor, 2) };
      foreach (var value in values) value.AssociateTo(soldier);
      // The results put char1 at strength 12, health 120 and attack speed 1 at level 1, and its
      // movement factor gives 0.
      Assert.Equal(new[] { 3f, 6f, 12f, 2f, 0f }, System.Array.ConvertAll(values, v => v.FinalValue));
      soldier.Level = 2;
      // The strength factor follows the level with no new association: at level 2, strength 14
      // gives 7.
      Assert.Equal(7f, values[1].FinalValue);
    }
  
    /// <summary>A character's progress shows its fragments against the next level's need and the
    /// cost, ready when enough; an animated refresh plays the bar's effect, counts up and settles on
    /// the inventory's count.</summary>
    [Fact]
    public void TheProgressViewShowsFragmentsAgainstTheNextLevelAndCountsUp()
    {
      Game.Boot();
      // The refresh below plays a one-shot effect, so the test waits until the boot has brought up
      // the effect system.
      Engine.StepUntil(() => Object.FindObjectOfType<OneShotFXSystem>() != null);
      var prefab = Assets.Prefab("CharacterProgressView");
      var view = prefab.AddComponent<Zaltanix.Zombies.Views.Characters.CharacterProgressView>();
      foreach (var label in new[] { "Current", "Required", "Cost" }) new GameObject(label).transform.SetParent(prefab.transform);
      view.currentLabel = prefab.transform.Find("Current").gameObject.AddComponent<TMPro.TextMeshProUGUI>();
      view.requiredLabel = prefab.transform.Find("Required").gameObject.AddComponent<TMPro.TextMeshProUGUI>();
      view.upgradeCostLabel = prefab.transform.Find("Cost").gameObject.AddComponent<TMPro.TextMeshProUGUI>();
      view.progressBar = prefab.AddComponent<Slider>();
      view.animator = prefab.AddComponent<Animation>();
      // The view plays clips by these names, and the asserts compare them against the one playing.
      view.animator.clips.AddRange(new[] { "CharacterProgressView@UpgradeAvailable", "CharacterProgressView@Idle", "CharacterProgressView@Upgrading" });
      // Instantiating through UI.Container lets Zenject inject the view before use.
      view = UI.Container.InstantiatePrefab(prefab).GetComponent<Zaltanix.Zombies.Views.Characters.CharacterProgressView>();

      // char1 has 3 fragments of the 3 it needs, with a cost of 20, so the bar is full and
      // UpgradeAvailable plays.
      view.UpdateView(Find("char1"));
      Assert.Equal(new[] { "3", "3", "20" }, new[] { view.currentLabel.text, view.requiredLabel.text, view.upgradeCostLabel.text });
      Assert.Equal(1f, view.progressBar.value);
      Assert.Equal("CharacterProgressView@UpgradeAvailable", view.animator.playing);

      Container.ResolveId<GameDynamicModel>("localplayer").GetItem("i3").quantity = 2;
      // With the inventory cut to 2, RefreshProgress plays Upgrading and the bar's effect; once
      // Idle plays, the label shows 2 and the bar 2/3.
      view.RefreshProgress(2, 3);
      Assert.Equal("CharacterProgressView@Upgrading", view.animator.playing);
      Assert.Contains(Object.FindObjectsOfType<OneShotFx>(), fx => fx.name.StartsWith("FX_LevelUpBar") && fx.IsPlaying);
      Assert.True(Engine.StepUntil(() => view.animator.playing == "CharacterProgressView@Idle"));
      Assert.Equal("2", view.currentLabel.text);
      Assert.Equal(2f / 3f, view.progressBar.value, 3);
    }
}
}
