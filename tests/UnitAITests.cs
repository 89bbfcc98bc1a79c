/*
 * Exercises the main scene's units through a booted game and a stepped engine. Each test boots and
 * places characters with the helpers below. Find reads a stored character, Make builds a new one
 * from a template, and Show places either on the walking line. StartSkill and Values combine these
 * to start a skill at a grid cell. The tests then advance frames with Engine.Step, Steps or
 * StepUntil and assert on views, animators, behaviour trees and status effects. Tests that need
 * fighting call UnpauseGame before stepping, and the cannon and scout tests run inside WithData
 * with an edited copy of the shipped login.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using zaltanix.core.game;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Squads;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Projectiles;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  /// <summary>Units in the main scene: shown from the characters' pools, walking, patrolling, fighting.</summary>
  public class UnitAITests
  {
    /// <summary>
    /// Looks the id up in the resolved character warehouse, so it only finds characters present
    /// after boot, such as char1; made characters like the zombies are not looked up this way.
    /// </summary>
    static Character Find(string id) { return Container.Resolve<IWarehouse<Character>>().Find(id); }
    /// <summary>
    /// Resolved from the UI container under the id "player" on every read; enemy sides are instead
    /// built as new Faction objects with Id "enemy".
    /// </summary>
    static Faction Player { get { return UI.Container.ResolveId<Faction>("player"); } }

    /// <summary>A new character of the template, at level 0.</summary>
    static Character Make(string template, string id)
    {
      // The static model supplies the template's CharacterStaticModel; the dynamic model carries
      // only id and templateId, so every other dynamic field, the level included, keeps its
      // default.
      var templates = Container.Resolve<Zaltanix.Game.GameStaticModel>();
      return Container.Resolve<ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>>()
        .Create(templates.GetCharacter(template), new CharacterDynamicModel { id = id, templateId = template });
    }

    /// <summary>Shows the character from its template's pool, on the walking line at x (at height y: 9 is the camp's ground floor).</summary>
    static CharacterView Show(Character character, Faction faction, float x, float y = 0)
    {
      // The faction is assigned before the view is requested, and the first test's side colours
      // (green for the player, red for the enemy) are checked on views shown this way.
      character.Faction = faction;
      // The pool is keyed by template id and the result is cast to CharacterView, so this helper
      // only suits character templates.
      var view = (CharacterView)UI.Container.Resolve<CharactersController>().Show(character.TemplateId, character);
      // z of -2.5 is the walking line used throughout these tests. Placing goes through the
      // movement controller's Teleport rather than the transform.
      view.MovementController.Teleport(new Vector3(x, y, -2.5f), Quaternion.identity);
      return view;
    }

    /// <summary>
    /// char1 comes from the boot data armed with two rifles. Assert.Same checks that the first
    /// weapon view hangs under the first pivot. A freshly made zombie has weapon views of null, not
    /// an empty list.
    /// </summary>
    [Fact]
    public void AShownCharacterCarriesAWeaponInEachHandInItsSidesColourWithItsTreeRunningAndFullHealth()
    {
      Game.Boot();
      var view = Show(Find("char1"), Player, 0);
      Assert.Equal(new[] { "rifle", "rifle" }, view.weaponViews.Select(w => w.Model.Template.weapon_id));
      Assert.Same(view.WeaponPivots[0], view.weaponViews[0].transform.parent);
      Assert.Equal(Color.green, view.ModelContainer.GetComponent<Renderer>().material.color);
      Assert.True(view.AiController.BehaviorTree.IsRunning);
      // 120 is char1's full life after boot.
      Assert.Equal(120, view.Health.CurrentLife);
      var enemy = Show(Make("zombie", "z1"), new Faction { Id = "enemy" }, 3);
      Assert.Equal(Color.red, enemy.ModelContainer.GetComponent<Renderer>().material.color);
      Assert.Null(enemy.weaponViews);
    }

    /// <summary>
    /// The unit starts at x 0 and is put on patrol. The loop records where it stands still, so the
    /// assertion sees the order in which the room's edges are reached.
    /// </summary>
    [Fact]
    public void APatrollingFighterWalksToTheFarEdgesOfItsRoomInTurn()
    {
      Game.Boot();
      var view = Show(Find("char1"), Player, 0);
      view.StartPatrol();
      Assert.True(view.MovementController.Patrolling);
      var xs = new System.Collections.Generic.List<float>();
      // At most 600 frames, stopping early once three stops are recorded.
      for (int i = 0; i < 600 && xs.Count < 3; i++)
      {
        Engine.Step();
        // Rounding to whole units lets small overshoots at an edge count as the same place.
        float x = Mathf.Round(view.transform.position.x);
        // A position is kept only while the unit is not moving. After the first, a stop is kept
        // only if its rounded x differs from the last one, so a pause spread over several frames
        // counts once.
        if (!view.MovementController.IsOnMovement && (xs.Count == 0 || xs.Last() != x)) xs.Add(x);
      }
      // Starting from 0 the unit reaches -1 first, then 5, then -1 again.
      Assert.Equal(new[] { -1f, 5f, -1f }, xs);
    }
  

    [Fact]
    public void AUnitWalksItsPathSpeedingUpThenSlowingDownAndStopsFollowsATargetAndDeadDoesNotMove()
    {
      Game.Boot();
      var view = Show(Find("char1"), Player, 0);
      Engine.Step();
      var speeds = new System.Collections.Generic.List<float>();
      UI.Container.Resolve<SquadController>().MoveCharacterToPosition(view, new Vector3(8, 0, -2.5f));
      // The condition samples the locomotion velocity on every frame it is evaluated and ends once
      // IsOnMovement is false. Asserting True requires the stop to happen within StepUntil's
      // limit.
      Assert.True(Engine.StepUntil(() => { speeds.Add(view.MovementController.Locomotion.character.velocity.magnitude); return !view.MovementController.IsOnMovement; }));
      // Arrival is accepted up to 0.15 short of the ordered x of 8.
      Assert.InRange(view.transform.position.x, 7.85f, 8f);
      // Frames with a speed of exactly 0 are dropped, so the first and last remaining samples are
      // the ramp up and the ramp down. Each must lie between 0.5 and 1.5, with a peak of 3 to two
      // decimals.
      speeds.RemoveAll(speed => speed == 0);
      Assert.InRange(speeds[0], 0.5f, 1.5f);
      Assert.Equal(3f, speeds.Max(), 2);
      Assert.InRange(speeds[speeds.Count - 1], 0.5f, 1.5f);
      Assert.Equal(AdvancedLocomotion.EState.Idle, view.MovementController.Locomotion.State);

      // A bare GameObject serves as the follow target at x 2, slightly above the line at y 0.2.
      var target = new GameObject("Target").transform;
      target.position = new Vector3(2, 0.2f, -2.5f);
      view.MovementController.FollowTarget(target);
      Assert.True(Engine.StepUntil(() => !view.MovementController.IsOnMovement));
      // Coming from x 8, the unit stops at or up to 0.15 beyond the target's x on its own side and
      // keeps following.
      Assert.InRange(view.transform.position.x, 2f, 2.15f);
      Assert.True(view.MovementController.IsFollowingTarget);

      // 500 damage far exceeds the 120 life, so the unit dies; the target transform is passed as
      // the damage source.
      view.Health.ReceiveDamage(500, false, target);
      Assert.True(view.Model.IsDead);
      // A move order on a dead unit is refused. After 30 frames x is still at the follow stop, and
      // the controller logs the refusal.
      view.MovementController.Move(new System.Collections.Generic.List<Vector3> { new Vector3(6, 0, -2.5f) });
      Engine.Steps(30);
      Assert.InRange(view.transform.position.x, 2f, 2.15f);
      Assert.True(Game.Logged("Trying to move a dead or not active character"));
    }

    [Fact]
    public void AUnitThatSeesAnEnemyClosesInLocksShootsFromEachWeaponInTurnAndFinishesWhenItDies()
    {
      Game.Boot();
      UI.Container.Resolve<BattleController>().UnpauseGame();
      var soldier = Show(Find("char1"), Player, 0);
      var zombie = Show(Make("zombie", "z1"), new Faction { Id = "enemy" }, 5.5f);
      // Waits up to 300 frames until the soldier is attacking and its pre-attack phase is over.
      Assert.True(Engine.StepUntil(() => soldier.AiController.IsAttacking && !soldier.AiController.IsPreAttacking(), 300));
      // From the starting gap of 5.5, the units end between 1 and 2 apart.
      Assert.InRange(zombie.transform.position.x - soldier.transform.position.x, 1f, 2f);
      Assert.Equal(AdvancedLocomotion.EState.Attack, soldier.MovementController.Locomotion.State);
      Assert.True(soldier.MovementController.GetAnimator().GetBool("AttackToggle"));

      // The attack animation's event fires the shots: 12 damage split over the two weapons.
      var origins = new System.Collections.Generic.List<Vector3>();
      for (int shot = 0; shot < 5; shot++)
      {
        // Sending the event name straight to the model container fires one shot per loop pass
        // without waiting for the animation.
        soldier.ModelContainer.SendMessage("AttackStartAction");
        // Single fails if more than one projectile is airborne, so each shot must land before the
        // next one. The StepUntil at the end of the loop waits for that.
        var projectile = Object.FindObjectsOfType<ProjectileView>().Single(p => p.IsFlying);
        origins.Add(projectile.transform.position);
        Assert.Equal(6f, projectile.Model.damage);
        Assert.True(Engine.StepUntil(() => !projectile.IsFlying));
      }
      // Only the first three origins are compared. They alternate between pivot 0, pivot 1 and
      // pivot 0, which shows the weapons fire in turn.
      Assert.Equal(new[] { soldier.WeaponPivots[0].position, soldier.WeaponPivots[1].position, soldier.WeaponPivots[0].position }, origins.Take(3));
      // Five hits of 6 make 30, the zombie's full life as checked in the recycling test.
      Assert.True(zombie.Model.IsDead);
      // Within 90 frames of the kill the soldier stops attacking, and its target reference is
      // cleared to null.
      Assert.True(Engine.StepUntil(() => !soldier.AiController.IsAttacking, 90));
      Assert.Null(soldier.AiController.TargeteableEntity.Value);
    }
  

    [Fact]
    public void AZombiesStunningBlowStunsATargetInItsRoomWeakensItsNextShotAndFinishesAfterItsInterval()
    {
      Game.Boot();
      UI.Container.Resolve<BattleController>().UnpauseGame();
      var soldier = Show(Find("char1"), Player, 0);
      var zombie = Show(Make("zombie", "z1"), new Faction { Id = "enemy" }, 5.5f);
      // The skill targets enemy characters in the same room. Setting its grid cell to the
      // soldier's room cell below puts the soldier in that room.
      var skill = new Skill(new SkillStaticModel { id = "stunning_blow", target_focus = "EnemyCharacters", range = "Same", values_type = new[] { "Flat", "Flat" }, values = new[] { 2f, 1f } });
      zombie.Model.Skill = skill;
      skill.AssociateTo(zombie);
      var executions = new System.Collections.Generic.List<bool>();
      // Each execution result is appended here, so the list shows how many times the skill
      // reported and whether it succeeded.
      skill.OnSkillExecution += executions.Add;
      skill.GridTargetingX = soldier.RoomGridX;
      skill.GridTargetingY = soldier.RoomGridY;
      Engine.Step();
      zombie.AiController.StartSkill(skill.GridTargetingX, skill.GridTargetingY, true);
      Assert.True(zombie.IsSkillOnProgress);

      // The stun must land within 5 frames. While it lasts, the soldier's StunToggle is on and it
      // neither attacks nor looks.
      Assert.True(Engine.StepUntil(() => soldier.StatusEffect.Has(StatusEffectLogic.EState.STUNNED), 5));
      Assert.True(soldier.MovementController.GetAnimator().GetBool("StunToggle"));
      Assert.False(soldier.AiController.IsAttacking || soldier.SightLogic.IsLooking());
      // Meanwhile the zombie holds WEAKNESS as its offensive status.
      Assert.Equal(StatusEffectLogic.EState.WEAKNESS, zombie.AiController.Status);
      // After 25 more frames the skill is still in progress. It must end within the next 10, after
      // which the zombie's priority is back to ATTACK.
      Engine.Steps(25);
      Assert.True(zombie.IsSkillOnProgress);
      Assert.True(Engine.StepUntil(() => !zombie.IsSkillOnProgress, 10));
      Assert.Equal(EAttackPriority.ATTACK, zombie.AttackPriority);
      // The stun wears off within 40 frames and StunToggle clears.
      Assert.True(Engine.StepUntil(() => !soldier.StatusEffect.Has(StatusEffectLogic.EState.STUNNED), 40));
      Assert.False(soldier.MovementController.GetAnimator().GetBool("StunToggle"));

      // The zombie then attacks normally. Its attack event produces a blow that carries WEAKNESS,
      // and its own status resets to NONE, so the status rides that one shot.
      Assert.True(Engine.StepUntil(() => zombie.AiController.IsAttacking && !zombie.AiController.IsPreAttacking()));
      zombie.ModelContainer.SendMessage("AttackStartAction");
      var blow = Object.FindObjectsOfType<ProjectileView>().Single(p => p.IsFlying);
      Assert.Equal(StatusEffectLogic.EState.WEAKNESS, blow.Model.Status);
      Assert.Equal(StatusEffectLogic.EState.NONE, zombie.AiController.Status);
      // By now the skill has reported exactly one execution, a success.
      Assert.Equal(new[] { true }, executions);
      // The soldier takes on WEAKNESS from the blow within 10 frames.
      Assert.True(Engine.StepUntil(() => soldier.StatusEffect.Has(StatusEffectLogic.EState.WEAKNESS), 10));
      // Back from the stun, the soldier fights again.
      Assert.True(Engine.StepUntil(() => soldier.AiController.TargeteableEntity.Value == zombie.AiController, 30));
    }

    [Fact]
    public void ADeadUnitStopsSeeingFightingAndBeingHitAndIsRecycledWholeForTheNextCharacter()
    {
      Game.Boot();
      var zombie = Show(Make("zombie", "z1"), new Faction { Id = "enemy" }, 3);
      var killer = new GameObject("Killer").transform;
      // 40 damage against 30 life: HealthPoints end at 0, not at -10.
      zombie.Health.ReceiveDamage(40, false, killer);
      Assert.True(zombie.Model.IsDead);
      Assert.Equal(0f, zombie.Model.HealthPoints);
      // Death turns off sight, the core collider and attacking.
      Assert.False(zombie.SightLogic.IsLooking() || zombie.CoreCollider.enabled || zombie.AiController.IsAttacking);
      // This is the only death in the test, so the battle counts one.
      Assert.Equal(1, UI.Container.Resolve<BattleController>().DeadCharacters);

      var characters = UI.Container.Resolve<CharactersController>();
      // FreeView reports success, after which the model no longer maps to any view.
      Assert.True(characters.FreeView(zombie));
      Assert.Null(characters.FindView(zombie.Model));
      // A character of the same template gets the very view just freed (Assert.Same). It comes
      // back reset: alive, with the full 30 life, looking, collider on and tree running.
      var next = Show(Make("zombie", "z2"), new Faction { Id = "enemy" }, 3);
      Assert.Same(zombie, next);
      Assert.False(next.Model.IsDead);
      Assert.Equal(30f, next.Health.CurrentLife);
      Assert.True(next.SightLogic.IsLooking() && next.CoreCollider.enabled && next.AiController.BehaviorTree.IsRunning);
    }
  

    [Fact]
    public void WhileClosingInAUnitSwitchesToANearerEnemyAndLocksOnIt()
    {
      Game.Boot();
      UI.Container.Resolve<BattleController>().UnpauseGame();
      var soldier = Show(Find("char1"), Player, 0);
      var far = Show(Make("zombie", "z1"), new Faction { Id = "enemy" }, 5.8f);
      // With the only enemy at 5.8, the soldier is closing in on it within 15 frames.
      Assert.True(Engine.StepUntil(() => soldier.AiController.IsPreAttacking(), 15));
      Assert.Same(far.AiController, soldier.AiController.TargeteableEntity.Value);
      // The near zombie shares the far one's faction object. It stands at -1.5, a gap of 1.5 from
      // the soldier against 5.8.
      var near = Show(Make("zombie", "z2"), far.Model.Faction, -1.5f);
      // The pre-attack ends within 30 frames on the near zombie, and the soldier attacks it.
      Assert.True(Engine.StepUntil(() => !soldier.AiController.IsPreAttacking(), 30));
      Assert.Same(near.AiController, soldier.AiController.TargeteableEntity.Value);
      Assert.True(soldier.AiController.IsAttacking);
    }

    [Fact]
    public void TheLegacyMeleeImmunitySkillMakesItsOwnerImmuneForAFactorOfItsHealth()
    {
      Game.Boot();
      var zombie = Show(Make("zombie", "z1"), new Faction { Id = "enemy" }, 3);
      // With 30 life and a factor of 0.05, the immunity lasts 1.5 seconds. The one-second stun and
      // status tests show about 30 steps to a second, so the 46 steps below outlast it.
      var skill = new MeleeInmunitySkill(new SkillStaticModel { id = "melee_inmunity", values_type = new[] { "HealthFactor" }, values = new[] { 0.05f } });
      zombie.Model.Skill = skill;
      skill.AssociateTo(zombie);
      bool? executed = null;
      // Perform returns true at once; the success callback is seen after one step.
      Assert.True(skill.Perform(success => executed = success));
      Engine.Step();
      Assert.True(executed);
      Assert.True(zombie.StatusEffect.Has(StatusEffectLogic.EState.MELEEINMUNITY));
      // A hit of 10 with the flag true leaves life at 30 while immune. The same hit after the
      // immunity ends takes it to 20.
      zombie.Health.ReceiveDamage(10, true, zombie.transform);
      Assert.Equal(30f, zombie.Health.CurrentLife);
      Engine.Steps(46);
      Assert.False(zombie.StatusEffect.Has(StatusEffectLogic.EState.MELEEINMUNITY));
      zombie.Health.ReceiveDamage(10, true, zombie.transform);
      Assert.Equal(20f, zombie.Health.CurrentLife);
    }
  

    [Fact]
    public void AStunnedUnitNeitherSeesMovesNorAttacksUntilItWearsOffAndAStunCancelledByDeathWakesNothing()
    {
      Game.Boot();
      var soldier = Show(Find("char1"), Player, 0);
      Engine.Step();
      // A one-second stun at once stops sight, deactivates the movement controller and prevents
      // attacking.
      soldier.StatusEffect.Apply(StatusEffectLogic.EState.STUNNED, 1f);
      Assert.False(soldier.SightLogic.IsLooking() || soldier.MovementController.IsActive || soldier.AiController.IsAttacking);
      // A move ordered while stunned leaves x at 0 after 10 frames.
      soldier.MovementController.Move(new Vector3(4, 0, -2.5f));
      Engine.Steps(10);
      Assert.Equal(0f, soldier.transform.position.x);
      // 31 frames in total end the stun; sight and movement return and StunToggle clears.
      Engine.Steps(21);
      Assert.True(soldier.SightLogic.IsLooking() && soldier.MovementController.IsActive);
      Assert.False(soldier.MovementController.GetAnimator().GetBool("StunToggle"));

      // A second stun, then death. After the same 31 frames sight and movement stay off, so the
      // end of the stun does not revive a dead unit.
      soldier.StatusEffect.Apply(StatusEffectLogic.EState.STUNNED, 1f);
      soldier.Health.ReceiveDamage(500, false, soldier.transform);
      Engine.Steps(31);
      Assert.False(soldier.SightLogic.IsLooking() || soldier.MovementController.IsActive);
    }

    [Fact]
    public void AnOffensiveStatusRunsOutAfterTheSkillsTimeOrRidesOneShotAndAOneShotLostWhenTheAttackStopsFailsTheSkill()
    {
      Game.Boot();
      var zombie = Show(Make("zombie", "z1"), new Faction { Id = "enemy" }, 3);
      // A self-targeted skill with no values, associated only so its executions can be watched.
      var skill = new Skill(new SkillStaticModel { id = "weakening", target_focus = "Self", range = "Infinity", values_type = new string[0], values = new float[0] });
      skill.AssociateTo(zombie);
      var executions = new System.Collections.Generic.List<bool>();
      skill.OnSkillExecution += executions.Add;
      // The first number is the duration: WEAKNESS still holds at 29 frames and is gone by 31.
      zombie.AiController.SetOffensiveStatus(StatusEffectLogic.EState.WEAKNESS, 1f, 2f);
      Engine.Steps(29);
      Assert.Equal(StatusEffectLogic.EState.WEAKNESS, zombie.AiController.Status);
      Engine.Steps(2);
      Assert.Equal(StatusEffectLogic.EState.NONE, zombie.AiController.Status);

      // Starting the skill puts it in progress, so its failure can be observed below.
      zombie.AiController.StartSkill(0, 0, false);
      // A duration of -1 sets no timeout, so the status is still there after 60 frames and waits
      // for a shot instead.
      zombie.AiController.SetOffensiveStatus(StatusEffectLogic.EState.WEAKNESS, -1f, 2f);
      Engine.Steps(60);
      Assert.Equal(StatusEffectLogic.EState.WEAKNESS, zombie.AiController.Status);
      // Stopping the attack loses that shot. The status drops to NONE, the skill reports one
      // failure and is no longer in progress.
      zombie.AiController.ToggleAttack(false);
      Assert.Equal(StatusEffectLogic.EState.NONE, zombie.AiController.Status);
      Assert.Equal(new[] { false }, executions);
      Assert.False(zombie.IsSkillOnProgress);
    }

    /// <summary>In battle a visible cannon sees an enemy unit on its floor, locks on it and fires: a cannon ball from
    /// its muzzle that hits for the cannon's damage, shot after shot.</summary>
    [Fact]
    public void AVisibleCannonFiresAtAnEnemyUnitInItsSight()
    {
      // A parsed copy of the shipped login gains a cannon improvement imp2 at index 1 of the
      // player's headquarters. WithData below boots against this JSON as the login reply.
      var login = Newtonsoft.Json.Linq.JObject.Parse(Shipped("login"));
      login["player"]["roomImprovements"]["imp2"] = Newtonsoft.Json.Linq.JObject.Parse(
        "{ 'id': 'imp2', 'templateId': 'cannon', 'level': 0, 'roomId': 'headquarters-player1', 'index': 1, 'x': 1 }");
      WithData(() =>
      {
        Game.Boot();
        UI.Container.Resolve<BattleController>().UnpauseGame();
        var cannon = Object.FindObjectOfType<CannonImprovementView>();
        var enemy = new Faction { Id = "enemy" };
        // It aims first at one off its line, then a nearer one comes: it turns to that one (it has no legs to follow).
        var off = Show(Make("zombie", "z0"), enemy, 0);
        // The first zombie goes 5 beyond the cannon at z 0, off the walking line, and is stopped
        // so it stays there.
        off.MovementController.Teleport(new Vector3(cannon.Position.x + 5, cannon.Position.y, 0f), Quaternion.identity);
        off.MovementController.Stop();
        // The cannon is made visible only after the off-line zombie is placed.
        cannon.MakeVisible();
        Engine.Steps(10);
        var zombie = Show(Make("zombie", "z1"), enemy, 0);
        // The second zombie stands 3 beyond the cannon on the walking line at z -2.5, nearer than
        // the first.
        zombie.MovementController.Teleport(new Vector3(cannon.Position.x + 3, cannon.Position.y, -2.5f), Quaternion.identity);
        zombie.MovementController.Stop();
        Assert.True(Engine.StepUntil(() => Object.FindObjectsOfType<ProjectileView>().Any(p => p.IsFlying), 60));
        var ball = Object.FindObjectsOfType<ProjectileView>().Single(p => p.IsFlying);
        // Type, damage and origin are compared as one array, so a mismatch shows all three: a
        // Cannon ball of 10 from the first projectile pivot.
        Assert.Equal(new object[] { "Cannon", 10f, cannon.AiController.ProjectilePivots[0].position },
          new object[] { ball.Model.type, ball.Model.damage, ball.transform.position });
        Assert.Equal("Shoot", cannon.animationController.playing);
        // One ball of 10 takes the zombie from 30 to 20, and further balls finish it within 200
        // frames.
        Assert.True(Engine.StepUntil(() => zombie.Health.CurrentLife == 20, 60));
        Assert.True(Engine.StepUntil(() => zombie.Model.IsDead, 200));

        // Out of a stun, with no target left, its tree checks the target without fault.
        cannon.StatusEffect.Apply(StatusEffectLogic.EState.STUNNED, 1f);
        // 40 frames outlast the one-second stun; the log must then hold no NullReferenceException.
        Engine.Steps(40);
        Assert.False(Game.Logged("NullReferenceException"));
      }, "login", login.ToString());
    }

    /// <summary>A zombie of the template with its skill (values as given), started at the cell as the skill's user would.</summary>
    static CharacterView StartSkill(string template, Faction faction, float x, SkillStaticModel skill, int cellX, int cellY)
    {
      // The template name doubles as the character id.
      var zombie = Show(Make(template, template), faction, x, 9);
      var model = new Skill(skill);
      zombie.Model.Skill = model;
      model.AssociateTo(zombie);
      model.GridTargetingX = cellX;
      model.GridTargetingY = cellY;
      // One frame passes between associating the skill and starting it, as in the stunning-blow
      // test.
      Engine.Step();
      zombie.AiController.StartSkill(cellX, cellY, true);
      return zombie;
    }

    static SkillStaticModel Values(string id, string focus, string range, params float[] values)
    {
      // Every value is typed Flat, and every skill built here uses the Warehouse target filter.
      return new SkillStaticModel { id = id, target_focus = focus, target_filter = "Warehouse", range = range, values_type = values.Select(v => "Flat").ToArray(), values = values };
    }

    /// <summary>A runner dashes from the next room at the fighter of the skill's room, its body untouchable on the way and
    /// four times as fast as it walks, and finishes after its interval (with no room at its cell, at once); a brute in the room
    /// strikes its fighter and its walls in turn, nearest first, one blow a skill event, its first value's times, then
    /// finishes.</summary>
    [Fact]
    public void ARunnerDashesAtTheRoomsFighterAndABruteStrikesEachTargetOfTheRoomInTurn()
    {
      Game.Boot();
      UI.Container.Resolve<BattleController>().UnpauseGame();
      var enemy = new Faction { Id = "enemy" };
      // The camp's own view of the room's fighter makes way for this one.
      var characters = UI.Container.Resolve<CharactersController>();
      characters.FreeView(characters.FindView(Find("char1")));
      // The soldier is placed at x 6 on height 9.
      var soldier = Show(Find("char1"), Player, 6, 9);
      // The runner starts at x 14 and targets cell (0, 3), the soldier's room.
      var runner = StartSkill("zombie_runner", enemy, 14, Values("dash", "EnemyCharacters", "Same", 12, 0.5f), 0, 3);
      Engine.Step();
      // One frame in, the runner's collider is off and SkillToggle is on.
      Assert.False(runner.CoreCollider.enabled);
      Assert.True(runner.MovementController.GetAnimator().GetBool("SkillToggle"));
      float x = runner.transform.position.x;
      Engine.Steps(5);
      // In 5 frames it covers 2 units toward lower x, checked to one decimal.
      Assert.Equal(2f, x - runner.transform.position.x, 1);
      // Within 20 frames the collider is back, and the runner has stopped 1.5 to 2.25 on the far
      // side of the soldier.
      Assert.True(Engine.StepUntil(() => runner.CoreCollider.enabled, 20));
      Assert.InRange(runner.transform.position.x - soldier.transform.position.x, 1.5f, 2.25f);
      Assert.False(runner.MovementController.GetAnimator().GetBool("SkillToggle"));
      // 13 frames later the skill is still in progress, and it must end within the following 3.
      Engine.Steps(13);
      Assert.True(runner.IsSkillOnProgress);
      Assert.True(Engine.StepUntil(() => !runner.IsSkillOnProgress, 3));
      // At a cell with no room, so no one to dash at, the skill ends at once.
      runner.Model.Skill.GridTargetingX = 6;
      runner.AiController.StartSkill(6, 3, true);
      Assert.True(Engine.StepUntil(() => !runner.IsSkillOnProgress, 2));

      var brute = StartSkill("zombie_brute", enemy, 5, Values("multi_attack", "EnemyCharacters", "Same", 3, 2), 0, 3);
      // Single asserts that the headquarters holds exactly one improvement view, the walls.
      var walls = UI.Container.Resolve<Zaltanix.Zombies.Controllers.BaseCamps.BaseCampController>().GetRoomInBaseById("headquarters-player1").RoomImprovementViews.Single();
      Assert.True(Engine.StepUntil(() => brute.MovementController.GetAnimator().GetBool("SkillToggle"), 30));
      var blows = new System.Collections.Generic.List<Zaltanix.Zombies.Model.Projectiles.Projectile>();
      for (int blow = 0; blow < 3; blow++)
      {
        // Each OnSkillTrigger event releases one blow. The filter picks the brute's newly flying
        // projectile that is not yet recorded, since earlier blows may still be airborne.
        brute.ModelContainer.SendMessage("OnSkillTrigger");
        blows.Add(Object.FindObjectsOfType<ProjectileView>().Single(p => p.IsFlying && p.Model.sourceLogic == brute && !blows.Contains(p.Model)).Model);
        Engine.Step();
      }
      // Three blows, matching the first value of 3, alternate soldier, walls, soldier.
      Assert.Equal(new object[] { soldier, walls, soldier }, blows.Select(b => b.target));
      // Every blow deals 5 damage.
      Assert.All(blows, b => Assert.Equal(5f, b.damage));
      // The tree's Cooldown variable holds the skill's second value, 2.
      Assert.Equal(2f, ((BehaviorDesigner.Runtime.SharedFloat)brute.AiController.BehaviorTree.GetVariable("Cooldown")).Value);
      Assert.True(Engine.StepUntil(() => !brute.IsSkillOnProgress, 3));
      Assert.False(brute.MovementController.GetAnimator().GetBool("SkillToggle"));
    }

    /// <summary>In the battle at the tutorial arena, the squad's scout's skill button then a tap on the rival's headquarters: the
    /// scout finds no warehouse there and the skill ends unexecuted; then on the rival's warehouse: from where it stands the
    /// scout lifts its fog and tells it is real, the room is highlighted and the button's cooldown drains; once it has,
    /// the headquarters again finds no warehouse.</summary>
    [Fact]
    public void AScoutsSkillStartedFromTheBattlesHudLiftsTheFogOfTheRivalsWarehouse()
    {
      var login = Newtonsoft.Json.Linq.JObject.Parse(Shipped("login"));
      // The scout joins the player's characters and is placed with char1 in squad 1.
      login["player"]["characters"]["scout1"] = Newtonsoft.Json.Linq.JObject.Parse("{ 'id': 'scout1', 'templateId': 'zombie_scout', 'level': 0 }");
      login["player"]["squads"]["1"]["characterIds"] = new Newtonsoft.Json.Linq.JArray("char1", "scout1");
      WithData(() =>
      {
        Game.Boot();
        // Program.Run drives the UI by command, here clicking objects by name.
        Zaltanix.Host.Program.Run("click ArenaButton");
        Assert.True(Engine.StepUntil(() => GameObject.Find("BattleButton") != null, 100));
        Zaltanix.Host.Program.Run("click BattleButton");
        // Waits up to 900 frames until a SceneController has finished booting and the active scene
        // is the battle scene. The pattern variable lets the null check and the field read share
        // one lookup.
        Assert.True(Engine.StepUntil(() => Object.FindObjectOfType<zaltanix.kernel.SceneController>() is var scene && scene != null && scene.enterTasks.bootCompleted
          && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == Zaltanix.Host.Scenes.Battle, 900));
        Zaltanix.Host.Program.Run("touch 10 -1");
        var camp = UI.Container.Resolve<Zaltanix.Zombies.Controllers.BaseCamps.BaseCampController>();
        // The camp's state machine must reach Battle before the rooms are inspected.
        Assert.True(Engine.StepUntil(() => camp.View.statesController.CurrentStateId == "Battle", 100));
        var warehouse = camp.GetRoomInBaseById("warehouse-lvl0");
        Assert.True(warehouse.IsFogOfWarEnabled);
        var scout = Object.FindObjectsOfType<CharacterView>().Single(v => v.Model.Id == "scout1");
        var executions = new System.Collections.Generic.List<bool>();
        // Subscribing on the model's skill records each execution result.
        scout.Model.Skill.OnSkillExecution += executions.Add;

        Zaltanix.Host.Program.Run("click Skill0");
        Zaltanix.Host.Program.Run("touch 17 10");
        // The skill ends within 3 frames with one failure, and the headquarters' fog stays on.
        Assert.True(Engine.StepUntil(() => !scout.IsSkillOnProgress, 3));
        Assert.Equal(new[] { false }, executions);
        Assert.True(camp.GetRoomInBaseById("hq-lvl0").IsFogOfWarEnabled);

        // The scout's position is saved to show below that the skill works from where it stands.
        var at = scout.transform.position;
        Zaltanix.Host.Program.Run("click Skill0");
        Zaltanix.Host.Program.Run("touch 25 10");
        Assert.True(Engine.StepUntil(() => !warehouse.IsFogOfWarEnabled, 3));
        Assert.True(warehouse.IsHighlighted);
        var tree = scout.AiController.BehaviorTree;
        // The tree's UiTitle and UiDescription variables are read as strings.
        Assert.Equal(new[] { "Scout", "The warehouse is real" }, new[] { "UiTitle", "UiDescription" }.Select(v => (string)tree.GetVariable(v).GetValue()));
        Assert.True(Engine.StepUntil(() => !scout.IsSkillOnProgress, 3));
        // Exactly the saved position: the scout did not move.
        Assert.Equal(at, scout.transform.position);
        // The overlay field is read directly. Active with a fill below 1 means the cooldown is
        // draining.
        var cooldown = GameObject.Find("Skill0").GetComponent<Zaltanix.Zombies.UI.Widgets.CooldownImage>()._cooldownOverlayImage;
        Assert.True(cooldown.gameObject.activeSelf && cooldown.fillAmount < 1);

        // Up to 900 frames for the cooldown to drain and hide its overlay.
        Assert.True(Engine.StepUntil(() => !cooldown.gameObject.activeSelf, 900));
        Zaltanix.Host.Program.Run("click Skill0");
        Zaltanix.Host.Program.Run("touch 17 10");
        Assert.True(Engine.StepUntil(() => !scout.IsSkillOnProgress, 3));
        // The second failure is appended, so the list holds two false results.
        Assert.Equal(new[] { false, false }, executions);
      }, "login", login.ToString());
    }
  }
}
