// The characters' part of the scenes: the character installer in the ProjectContext; in a scene that
// shows characters (the main scene, the battle), the characters' pools with their unit prefabs (views,
// movement, health, sight, the AI's behaviour tree asset), the squads, the pathfinder grid, the
// projectiles and weapons pools and the skills controller.
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Basic.Reflection;
using BehaviorDesigner.Runtime.Tasks.Unity.SharedVariables;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix.game;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Behaviours.Entities.Characters.Attack;
using Zaltanix.Zombies.Behaviours.Entities.Characters.Patrol;
using Zaltanix.Zombies.Behaviours.Entities.Characters.Skills.Actions;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Controllers.Projectiles;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Controllers.Squads;
using Zaltanix.Zombies.Installers;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.BaseCamps;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Obstacles.Static;
using Zaltanix.Zombies.Views.Projectiles;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Zaltanix.Zombies.Views.Rooms.Sectors;

namespace Zaltanix.Host
{
  public static class CharactersScenes
  {
    /// <summary>The character templates that have a unit prefab, the weapons and the projectile types.</summary>
    public static readonly string[] Templates = { "soldier", "zombie", "zombie_runner", "zombie_brute", "zombie_scout" }, Weapons = { "rifle" }, Projectiles = { "Bullet", "Cannon", "Grenade" };

    /// <summary>The grid the units walk: cells 4 wide and 3 high, the walking line at depth -2.5.</summary>
    public static readonly Vector2 Sector = new Vector2(4, 3);
    public const float NodeZDepth = -2.5f;

    /// <summary>The character model, its factory and warehouse, and the character system, for the whole run.</summary>
    public static void Install(GameObject root, ProjectContext context)
    {
      context.Installers.Add(root.AddComponent<DICharacterInstaller>());
    }

    /// <summary>Adds the characters' controllers to a scene whose base camp part is built.</summary>
    public static SceneContext Build(SceneContext context)
    {
      var installer = context.gameObject.AddComponent<DICharactersControllersInstaller>();
      installer.charactersController = BaseCampScenes.ByTemplate<CharactersController>(context, "CharactersController", Templates, Unit);
      installer.weaponController = BaseCampScenes.ByTemplate<WeaponController>(context, "WeaponController", System.Array.ConvertAll(Weapons, w => w + "_normal"),
        name => { var prefab = UnityEngine.Assets.Prefab(name); prefab.AddComponent<WeaponView>(); return prefab; });
      installer.projectilesController = BaseCampScenes.ByTemplate<ProjectilesController>(context, "ProjectilesController", Projectiles,
        name => { var prefab = UnityEngine.Assets.Prefab(name); prefab.AddComponent<ProjectileView>(); return prefab; });
      installer.squadController = new GameObject("SquadController").AddComponent<SquadController>();
      installer.pathfinderController = new GameObject("PathfinderController").AddComponent<PathfinderController>();
      installer.pathfinderController.SectorDimensions = Sector;
      installer.pathfinderController.NodeZDepth = NodeZDepth;
      installer.skillController = new GameObject("SkillController").AddComponent<SkillController>();
      context.Installers.Add(installer);
      return context;
    }

    /// <summary>A unit prefab: the view, movement, health and the AI with its tree on the root (layer
    /// "Characters", its core collider; the body traps see on layer "CharacterBody"), its health bar (hidden), the model with the animator and its attack events, a weapon
    /// pivot in each hand, and the sight.</summary>
    static GameObject Unit(string template)
    {
      var prefab = UnityEngine.Assets.Prefab(template);
      prefab.layer = LayerMask.NameToLayer("Characters");
      var view = prefab.AddComponent<CharacterView>();
      prefab.AddComponent<MovementController>();
      var locomotion = prefab.GetComponent<AdvancedLocomotion>() ?? prefab.AddComponent<AdvancedLocomotion>();
      locomotion.character = prefab.AddComponent<CharacterController>();
      locomotion.character.center = new Vector3(0, 1, 0);
      locomotion.body = prefab.AddComponent<Rigidbody>();
      locomotion.arrivalDistance = 0.1f;
      locomotion.turnSpeed = 10;
      locomotion.movementSpeed = 3;
      locomotion.climbSpeed = 2;
      locomotion.climbThreshold = 0.5f;
      locomotion.warmupDistance = 1;
      locomotion.warmupSpeedCurve = AnimationCurve.Linear(0, 0.25f, 1, 1);
      locomotion.cooldownDistance = 1;
      locomotion.cooldownSpeedCurve = AnimationCurve.Linear(0, 1, 1, 0.25f);
      prefab.AddComponent<HealthLogic>();
      prefab.AddComponent<StatusEffectLogic>();
      view.CoreCollider = prefab.AddComponent<BoxCollider>();
      view.CoreCollider.center = new Vector3(0, 1, 0);
      view.CoreCollider.size = new Vector3(1, 2, 1);
      var body = Scenes.Child(prefab.transform, "Body");
      body.layer = LayerMask.NameToLayer("CharacterBody");
      body.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
      view.HealthBar = Scenes.Child(prefab.transform, "HealthBar").AddComponent<HealthBar>();
      view.HealthBar.primaryBar = Scenes.Child(view.HealthBar.transform, "Primary").AddComponent<Slider>();
      view.HealthBar.secondaryBar = Scenes.Child(view.HealthBar.transform, "Secondary").AddComponent<Slider>();
      view.HealthBar.secondaryForeground = Scenes.Child(view.HealthBar.transform, "Foreground").AddComponent<Image>();
      view.HealthBar.positiveColor = Color.green;
      view.HealthBar.negativeColor = Color.red;
      view.HealthBar.gameObject.SetActive(false);
      view.allyFactionColor = Color.green;
      view.enemyFactionColor = Color.red;

      view.ModelContainer = Scenes.Child(prefab.transform, "Model");
      view.ModelContainer.AddComponent<Renderer>().sharedMaterial = new Material((Material)null) { color = Color.white };
      view.ModelContainer.AddComponent<MaterialColor>();
      locomotion.animator = view.ModelContainer.AddComponent<Animator>();
      locomotion.animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Attack", length = 0.5f } } };
      var events = view.ModelContainer.AddComponent<AttackTriggerLogic>();
      view.WeaponPivots = new List<Transform>();
      foreach (var side in new[] { -0.3f, 0.3f })
      {
        var pivot = Scenes.Child(view.ModelContainer.transform, side < 0 ? "WeaponPivotL" : "WeaponPivotR").transform;
        pivot.localPosition = new Vector3(side, 1, 0);
        view.WeaponPivots.Add(pivot);
      }

      events.AiController = prefab.AddComponent<AIEntityController>();
      events.AiController.ProjectilePivots = new List<Transform>();
      events.AiController.BehaviorTree = prefab.AddComponent<BehaviorTree>();
      events.AiController.BehaviorTree.ExternalBehavior = UnitTree();
      System.Func<ExternalBehaviorTree> skill;
      if (SkillTrees.TryGetValue(template, out skill)) events.AiController.SkillBhvrTree = skill();
      view.SightLogic = Scenes.Child(prefab.transform, "Sight").AddComponent<SightLogic>();
      return prefab;
    }

    /// <summary>A trap's AI: the units' tree, the muzzle its shots leave from, the shoot, reload and idle animations.</summary>
    public static void Trap(RoomImprovementView view, AIEntityController ai)
    {
      ai.BehaviorTree = ai.gameObject.AddComponent<BehaviorTree>();
      ai.BehaviorTree.ExternalBehavior = UnitTree();
      ai.ProjectilePivots = new List<Transform> { Scenes.Child(view.ImprovemntContainer, "Muzzle").transform };
      view.animationController = view.gameObject.AddComponent<Animation>();
      view.animationController.clips.AddRange(new[] { "Idle", "Shoot", "Reload" });
    }

    /// <summary>The unit's tree asset: a selector of the skill (while one is active), the attack (pre-attack
    /// until locked, then an attack each TimePerAttack while the target lives, then the finish) and the
    /// patrol (to the next point, then a wait), with the variables the AI looks up.</summary>
    static ExternalBehaviorTree UnitTree()
    {
      var tree = ScriptableObject.CreateInstance<ExternalBehaviorTree>();
      tree.variables.AddRange(new SharedVariable[]
      {
        Var(new SharedFloat(), "TimePerAttack"), Var(new SharedFloat(), "AttackRange"), Var(new SharedBool(), "EnableAttackLoop"),
        Var(new SharedBool(), "PreAttacking"), Var(new SharedBool(), "Attacking"), Var(new SharedAIEntityController(), "TargeteableEntity"),
        Var(new SharedFloat(), "AttackTimer"), Var(new SharedBool(), "AttackEnabled"), Var(new SharedBool(), "DebugEnabled"),
        Var(new SharedBool(), "TargetAlive"), Var(new SharedAIEntityController(), "SkillTargeteableEntity"), Var(new SharedFloat(), "SkillDuration"),
        Var(new SharedFloat(), "StatusDuration"), Var(new SharedFloat(), "Cooldown"), Var(new SharedString(), "UiTitle"), Var(new SharedString(), "UiDescription"),
      });
      tree.root = new Selector
      {
        children =
        {
          new Sequence { children = { Is("IsSkillActive", true), new BehaviorTreeReference { FriendlyName = "Skill Tree Reference" } } },
          new Sequence
          {
            children =
            {
              Is("MustAttack", true),
              new Selector { children = { Is("PreAttacking", false), new PreAttackCheckAction() } },
              new Selector
              {
                children =
                {
                  new Sequence
                  {
                    children =
                    {
                      new InvokeMethod { componentName = "AIEntityController", methodName = "IsAttackTargetAlive", storeResult = Var(new SharedBool(), "TargetAlive") },
                      Is("TargetAlive", true),
                      new AttackEntityAction { FriendlyName = "Attack Entity Action" },
                      new Wait { waitTime = Var(new SharedFloat(), "TimePerAttack") },
                    }
                  },
                  new FinishAttackAction { FriendlyName = "Finish Attack Action" },
                }
              },
            }
          },
          new Sequence { children = { Is("MustPatrol", true), new PatrolAction(), new Wait { waitTime = Var(new SharedFloat(), "PatrolWaitingTime") } } },
        }
      };
      return tree;
    }

    /// <summary>The zombie's skill tree asset: to the skill's cell, wait for a target in its room, stun it
    /// for the first value's seconds, make the next shot weaken, hold the second value's seconds, finish.</summary>
    static ExternalBehaviorTree StunningBlowTree()
    {
      return Skill(new MoveToAction(), new CheckForSkillTarget(), new ApplyStatusAction { Status = StatusEffectLogic.EState.STUNNED },
        new SetOffensiveStatusAction { Status = StatusEffectLogic.EState.WEAKNESS, IsOneShot = true }, new AttackIntervalAction());
    }

    /// <summary>The zombies' skill tree assets, by template.</summary>
    static readonly Dictionary<string, System.Func<ExternalBehaviorTree>> SkillTrees = new Dictionary<string, System.Func<ExternalBehaviorTree>>
    {
      { "zombie", StunningBlowTree }, { "zombie_runner", DashTree }, { "zombie_brute", MultiAttackTree }, { "zombie_scout", ScoutTree },
    };

    /// <summary>The runner's skill tree: dash at a ranged fighter of the skill's room (else its nearest target), hold
    /// the second value's seconds, finish.</summary>
    static ExternalBehaviorTree DashTree()
    {
      return Skill(new DashAction(), new AttackIntervalAction());
    }

    /// <summary>The brute's skill tree: to the skill's cell, wait for a target in its room, strike its fighters and
    /// improvements in turn, one per skill event, the first value's times, finish.</summary>
    static ExternalBehaviorTree MultiAttackTree()
    {
      return Skill(new MoveToAction(), new CheckForSkillTarget(), new MultiAttackAction());
    }

    /// <summary>The scout's skill tree: lift the fog of the warehouse at the skill's cell, finish.</summary>
    static ExternalBehaviorTree ScoutTree()
    {
      return Skill(new ScoutRoomAction());
    }

    /// <summary>A skill tree: the tasks in turn, then the skill finished; when one fails, the skill executed without success.</summary>
    static ExternalBehaviorTree Skill(params Task[] tasks)
    {
      var tree = ScriptableObject.CreateInstance<ExternalBehaviorTree>();
      var sequence = new Sequence();
      sequence.children.AddRange(tasks);
      sequence.children.Add(new InvokeMethod { componentName = "AIEntityController", methodName = "SetSkillAsFinished" });
      tree.root = new Selector { children = { sequence, new InvokeMethod { componentName = "AIEntityController", methodName = "SetSkillAsExecuted", parameter1 = new SharedBool { Value = false } } } };
      return tree;
    }

    static T Var<T>(T variable, string name) where T : SharedVariable { variable.Name = name; return variable; }

    static CompareSharedBool Is(string variable, bool value)
    {
      return new CompareSharedBool { variable = Var(new SharedBool(), variable), compareTo = value };
    }
  }
}
