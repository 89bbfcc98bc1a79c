/*
 * Connects a game entity to its Behavior Designer tree. It writes shared variables that the tree's
 * tasks read, such as the owner, patrol path, attack timing, target and skill flags, and it
 * exposes methods those tasks call back into. Initialize runs first; the patrol, attack and skill
 * setups each register or fetch their own variables and must run before their matching Run or
 * Start calls. An attack fires a projectile through the injected ProjectilesController, cycling
 * through pivots, and carries any offensive status. That status is either timed or one-shot; the
 * next shot or the end of the attack consumes a one-shot and reports the skill's outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Zombies.Behaviours.Entities.Characters.Attack;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Projectiles;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Projectiles;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Zenject;

#pragma warning disable 618
namespace Zaltanix.Zombies.Behaviours
{
    public class AIEntityController : MonoBehaviour
    {
        [Inject] private ProjectilesController _projectilesController;
        
        /// <summary>
        /// Every setup method reads or writes this tree. Initialize and EnableBehaviourTree skip it
        /// when it is null; the others use it unchecked.
        /// </summary>
        public BehaviorDesigner.Runtime.BehaviorTree BehaviorTree;
        private SharedBool _debugEnabled;
        
        private BehaviorSource _patrolTree;
        private SharedPath _patrolPath;
        private SharedBool _mustPatrol;
        
        /// <summary>
        /// Set by ConfigurePatrol, so later calls only reset MustPatrol instead of registering new
        /// variables.
        /// </summary>
        private bool _isPatrolConfigured = false;
        
        [Header("Attack bhvr configuration")]
        public List<Transform> ProjectilePivots;
        private SharedFloat _timePerAttack;
        private SharedFloat _attackRange;
        private SharedBool _enableAttackLoop;
        private SharedBool _preAttacking;
        private SharedBool _attacking;
        private SharedFloat _attackTimer;
        private SharedBool _attackEnabled;
        private SharedBool _mustAttack;
        /// <summary>
        /// Passed on as LayersToCheck for each projectile fired by AttackTarget.
        /// </summary>
        private int _layersToAttack;
        private float _damage;
        /// <summary>
        /// Index of the next pivot to fire from, shared by the weapon-view cycle and the
        /// ProjectilePivots cycle in AttackTarget; InitializeAttack resets it to 0.
        /// </summary>
        private int _weaponPivotIdx = 0;
        private string _projectileType;
        
        private Animator _animator;
        
        [Header("Skill bhvr configuration")]
        public ExternalBehaviorTree SkillBhvrTree;
        [HideInInspector]
        public bool IsSkillWaitingForProjectile;
        [HideInInspector]
        public bool IsSkillWaitingForAttackCycle;
        private SharedBool _isSkillWaitingForTarget;
        private SharedBool _isSkillActive;
        private float _statusDuration;
        /// <summary>
        /// Positive means the status lasts that many seconds, timed by OffensiveStatusRoutine.
        /// Negative means a one-shot status, cleared by the next AttackTarget or by
        /// ToggleAttack(false). Zero means neither applies.
        /// </summary>
        private float _skillDuration;
        /// <summary>
        /// Kept so that SetOffensiveStatus can stop a running timer before it starts a new one.
        /// </summary>
        private Coroutine _offensiveStatusRoutine;
        
        /// <summary>
        /// Holds this controller and is registered as "OwnerEntity", so tree tasks that share the
        /// variable can call back into it.
        /// </summary>
        private SharedAIEntityController _ownerEntity;
        /// <summary>
        /// Bound to the tree's "TargeteableEntity" variable in InitializeAttack; a null Value means
        /// there is no current target.
        /// </summary>
        public SharedAIEntityController TargeteableEntity;
        
        private Faction _ownerFaction;

        [Header("Patrol bhvr configuration")]
        public float PatrolWaitingTime = 2f;

        public ITargeteable OwnerTargeteable { get; private set; }
        /// <summary>
        /// Stays false until InitializeAttack has found the tree's "AttackEnabled" variable.
        /// </summary>
        public bool IsAttacking => _attackEnabled != null && _attackEnabled.Value;
        public CharacterView CharView { get; private set; }
        public Skill Skill { get; private set; }
        public StatusEffectLogic.EState Status { get; private set; }
        public bool IsSkillInitialized { get; private set; }
        public SightLogic EntitySight { get; private set; }
        public bool IsConfigured { get; private set; }
        
        /// <summary>
        /// The setup runs only on the first call; repeat calls change nothing beyond keeping
        /// IsConfigured true.
        /// </summary>
        public void Initialize(ITargeteable targeteable, SightLogic sight)
        {
            if (!IsConfigured)
            {
                OwnerTargeteable = targeteable;
        
                if (BehaviorTree != null)
                {
                    _ownerEntity = new SharedAIEntityController();
                    _ownerEntity.Value = this;
                    BehaviorTree.SetVariable("OwnerEntity", _ownerEntity);
                    // The tree starts over each time it completes, instead of stopping after one
                    // run.
                    BehaviorTree.RestartWhenComplete = true;
                    
                    _debugEnabled = new SharedBool();
                    // This replaces the fresh SharedBool with the tree's own variable. If the tree
                    // has no "DebugEnabled" bool, the fresh one (off) is kept.
                    _debugEnabled = BehaviorTree.GetVariable("DebugEnabled") as SharedBool ?? _debugEnabled;
                }
        
                EntitySight = sight;
                Status = StatusEffectLogic.EState.NONE;
                _statusDuration = 0;
                _skillDuration = 0;
            }

            IsConfigured = true;
        }
        
        public void EnableBehaviourTree()
        {
            if (BehaviorTree != null)
            {
                BehaviorTree.EnableBehavior();
            }
        }
        
        #region Patrol
        
        /// <summary>
        /// Needs Initialize first, since it reads OwnerTargeteable, and a non-null BehaviorTree.
        /// RunPatrol depends on this call because it creates the path and flag that RunPatrol
        /// writes.
        /// </summary>
        public void ConfigurePatrol()
        {   
            if (!_isPatrolConfigured)
            {
                SharedGameObject target = new SharedGameObject();
                target.Value = OwnerTargeteable.Health.gameObject;
                // The tree's target object is the owner's own Health GameObject.
                BehaviorTree.SetVariable("TargetGameObject", target);
                
                SharedFloat waitTime = new SharedFloat();
                waitTime.Value = PatrolWaitingTime;
                BehaviorTree.SetVariable("PatrolWaitingTime", waitTime);
                
                _mustPatrol = new SharedBool();
                _mustPatrol.Value = false;
            
                _patrolPath = new SharedPath();
                BehaviorTree.SetVariable("PatrolPath", _patrolPath);
                BehaviorTree.SetVariable("MustPatrol", _mustPatrol);

                // Reading the variables back keeps the fields pointing at the instances the tree
                // holds under those names, so later writes reach what the tree reads.
                _patrolPath = BehaviorTree.GetVariable("PatrolPath") as SharedPath;
                _mustPatrol = BehaviorTree.GetVariable("MustPatrol") as SharedBool;
            }
            
            _isPatrolConfigured = true;
            // Runs on every call, so calling ConfigurePatrol again also halts a patrol in
            // progress.
            _mustPatrol.Value = false;
        }

        public void RunPatrol(List<Vector3> path)
        {
            // EndPatrol later lowers this same flag.
            _patrolPath.Value = path;
            _mustPatrol.Value = true;
        }

        public void EndPatrol()
        {
            // The null check lets OnDeath and Clean call this even if ConfigurePatrol never ran.
            if (_mustPatrol != null) _mustPatrol.Value = false;
        }

        #endregion
        
        #region Attack

        /// <summary>
        /// Each variable lookup sits in its own try block. A missing or differently typed variable
        /// makes the as-cast yield null, the .Value write then throws, and the catch logs it by
        /// name; the rest of the setup goes on and that field stays null.
        /// </summary>
        public void InitializeAttack(float timePerAttack, float attackRange, bool enableAttackLoop, int layersToCheck, string projectileType, Faction faction, float damage, Action<Transform> onAttack, System.Action onEndAttack, Animator animator = null)
        {
            try
            {
                _timePerAttack = BehaviorTree.GetVariable("TimePerAttack") as SharedFloat;
                _timePerAttack.Value = timePerAttack;
            }
            catch (Exception e)
            {
                Debug.LogError("VAR TimePerAttack NULL " + e.Message);
            }

            try
            {
                _attackRange = BehaviorTree.GetVariable("AttackRange") as SharedFloat;
                _attackRange.Value = attackRange;
            }
            catch (Exception e)
            {
                Debug.LogError("VAR AttackRange NULL " + e.Message);
            }
            
            try
            {
                _enableAttackLoop = BehaviorTree.GetVariable("EnableAttackLoop") as SharedBool;
                _enableAttackLoop.Value = enableAttackLoop;
            }
            catch (Exception e)
            {
                Debug.LogError("VAR EnableAttackLoop NULL " + e.Message);
            }

            try
            {
                _preAttacking = BehaviorTree.GetVariable("PreAttacking") as SharedBool;
                _preAttacking.Value = false;
            }
            catch (Exception e)
            {
                Debug.LogError("VAR PreAttacking NULL " + e.Message);
            }
            
            try
            {
                _attacking = BehaviorTree.GetVariable("Attacking") as SharedBool;
                _attacking.Value = false;
            }
            catch (Exception e)
            {
                Debug.LogError("VAR Attacking NULL " + e.Message);
            }
            
            // Hands onAttack to every task titled "Attack Entity Action"; those tasks invoke it
            // with the target's transform.
            List<Task> attackTasks = BehaviorTree.FindTasksWithName("Attack Entity Action");
            for (int i = 0; i < attackTasks.Count; i++)
            {
                (attackTasks[i] as AttackEntityAction).SetOnAttackAction(onAttack);
            }
            
            // Likewise gives onEndAttack to every "Finish Attack Action" task, which calls it
            // after turning the attack off.
            List<Task> finishAttackTasks = BehaviorTree.FindTasksWithName("Finish Attack Action");
            for (int i = 0; i < finishAttackTasks.Count; i++)
            {
                (finishAttackTasks[i] as FinishAttackAction).SetOnEndAttackAction(onEndAttack);
            }

            try
            {
                TargeteableEntity = BehaviorTree.GetVariable("TargeteableEntity") as SharedAIEntityController;
                TargeteableEntity.Value = null;
            }
            catch (Exception e)
            {
                Debug.LogError("VAR TargeteableEntity NULL! " + e.Message);
            }

            try
            {
                _attackTimer = BehaviorTree.GetVariable("AttackTimer") as SharedFloat;
                _attackTimer.Value = 0;
            }
            catch (Exception e)
            {
                Debug.LogError("VAR AttackTimer NULL " + e.Message);
            }
            
            try
            {
                _attackEnabled = BehaviorTree.GetVariable("AttackEnabled") as SharedBool;
                _attackEnabled.Value = false;
            }
            catch (Exception e)
            {
                Debug.LogError("VAR AttackEnabled NULL " + e.Message);
            }

            // MustAttack is created here and registered rather than looked up, then read back so
            // the field matches the tree's instance.
            _mustAttack = new SharedBool();
            BehaviorTree.SetVariable("MustAttack", _mustAttack);
            _mustAttack = BehaviorTree.GetVariable("MustAttack") as SharedBool;
            _mustAttack.Value = false;

            _layersToAttack = layersToCheck;
            _damage = damage;
            _weaponPivotIdx = 0;
            _ownerFaction = faction;
            _projectileType = projectileType;

            // The animator speeds depend on the TimePerAttack value set above.
            StartCoroutine(InitializeAnimatorRoutine(animator));
        }
        
        /// <summary>
        /// Reruns the animator setup for another animator. It divides by the TimePerAttack value,
        /// so InitializeAttack must have run first.
        /// </summary>
        public void SerAnimator(Animator animator)
        {
            StartCoroutine(InitializeAnimatorRoutine(animator));
        }

        private IEnumerator InitializeAnimatorRoutine(Animator animator)
        {
            yield return new WaitForEndOfFrame();
            
            if (animator != null)
            {
                float totalTime = 0;
                RuntimeAnimatorController runtimeController = animator.runtimeAnimatorController;
                for (int i = 0; i < runtimeController.animationClips.Length; i++)
                {
                    // Name matching is case-sensitive, and a clip whose name matches both tests is
                    // counted twice.
                    if (runtimeController.animationClips[i].name.Contains("Pre-attack"))
                    {
                        totalTime += runtimeController.animationClips[i].length;
                    }

                    if (runtimeController.animationClips[i].name.Contains("Attack"))
                    {
                        totalTime += runtimeController.animationClips[i].length;
                    }
                }

                // Example: a 0.5 s pre-attack clip plus a 1.0 s attack clip gives 1.5 s; with
                // TimePerAttack 0.75 the multiplier is 2. Both clips then play at double speed and
                // fit one 0.75 s attack cycle.
                var multiplier = totalTime / _timePerAttack.Value;
                animator.SetFloat("AttackSpeed", multiplier);
                animator.SetFloat("PreAttackSpeed", multiplier);
                animator.SetBool("AttackToggle", false);
                animator.SetBool("StunToggle", false);
                animator.SetBool("SkillToggle", false);
                // Stored only after setup, so SetAttackAnimTrigger and ToggleAttack leave the
                // animator alone until this point.
                _animator = animator;
            }
        }
        
        /// <summary>
        /// Needs InitializeAttack. It starts the cycle in the pre-attack phase with the timer at
        /// zero and raises both AttackEnabled and MustAttack.
        /// </summary>
        public void StartAttack(AIEntityController target)
        {
            TargeteableEntity.Value = target;
            _preAttacking.Value = true;
            _attacking.Value = false;
            _attackTimer.Value = 0;
            _attackEnabled.Value = true;
            _mustAttack.Value = true;
            
            if (_debugEnabled.Value)
            {
                Debug.Log(gameObject.name + ": Start Attacking bhvr, target -> " + target.name);
            }
        }

        public bool IsPreAttacking()
        {
            return _preAttacking.Value;
        }

        /// <summary>
        /// Halts the owner if it is a character. It then sets the target and also halts that target
        /// if it is a character that is not already attacking; defenses are never stopped.
        /// </summary>
        public void SetTargetLocked(AIEntityController targeteable)
        {
            if (OwnerTargeteable.TargeteableType == ETargeteableType.CHARACTER)
            {
                CharacterView characterView = OwnerTargeteable as CharacterView;
                characterView.MovementController.Stop();

                if (_debugEnabled.Value)
                {
                    Debug.Log(name + ": SetTargetLocked and stop");
                }
            }
            
            TargeteableEntity.Value = targeteable;
            if (TargeteableEntity.Value.OwnerTargeteable.TargeteableType == ETargeteableType.CHARACTER && !TargeteableEntity.Value.OwnerTargeteable.AiController.IsAttacking)
            {
                CharacterView targetCharView = TargeteableEntity.Value.OwnerTargeteable as CharacterView;
                targetCharView.MovementController.Stop();
            }
        }

        public void ForceFollowTarget(AIEntityController skillTarget = null)
        {
            // An explicit skill target overrides the current attack target.
            AIEntityController target = skillTarget != null ? skillTarget : TargeteableEntity.Value;
            MovementController movement = OwnerTargeteable.Health.GetComponent<MovementController>();
            movement.FollowTarget(target.OwnerTargeteable.Health.transform);
            
            if (_debugEnabled.Value)
            {
                Debug.Log(name + ": Forcing follow target again -> " + target.OwnerTargeteable.AiController.name);
            }
        }

        public void AttackTarget(AIEntityController skillTarget = null, float damageMultiplier = 1)
        {
            // Uses the skill target if one is given, otherwise the current target; with neither,
            // it logs and fires nothing.
            AIEntityController target = skillTarget != null ? skillTarget : TargeteableEntity.Value;
            if(target == null)
            {
                Debug.LogWarning("Trying to attack a non existant target! Returning");
                return;
            }

            float damage = _damage;
            Transform pivot = null;
            // _ownerEntity.Value is this controller (set in Initialize), so the switch is on the
            // entity's own type.
            switch (_ownerEntity.Value.OwnerTargeteable.TargeteableType)
            {
                case ETargeteableType.CHARACTER:
                    CharacterView charView = _ownerEntity.Value.OwnerTargeteable as CharacterView;
                    if (charView.weaponViews != null)
                    {
                        // A plain attack splits damage across weapons, while a skill shot keeps
                        // the full amount. Example: 30 damage with 3 weapons gives 10 per shot,
                        // and the pivots go 0, 1, 2, 0.
                        damage = (skillTarget != null ? _damage : _damage / charView.weaponViews.Count);
                        pivot = charView.weaponViews[_weaponPivotIdx].ProjectilePivot;
                        charView.weaponViews[_weaponPivotIdx].Shoot(pivot);
                        _weaponPivotIdx++;
                        if (_weaponPivotIdx == charView.weaponViews.Count)
                        {
                            _weaponPivotIdx = 0;
                        }
                    }
                    else if (ProjectilePivots.Count > 0)
                    {
                        damage = (skillTarget != null ? _damage : _damage / ProjectilePivots.Count);
                        pivot = ProjectilePivots[_weaponPivotIdx];
                        _weaponPivotIdx++;
                        if (_weaponPivotIdx == ProjectilePivots.Count)
                        {
                            _weaponPivotIdx = 0;
                        }
                    }
                    
                    break;
                case ETargeteableType.DEFENSE:
                    RoomImprovementView defenseView = _ownerEntity.Value.OwnerTargeteable as RoomImprovementView;

                    if (defenseView != null)
                    {
                        // A defense fires from ProjectilePivots without splitting damage.
                        pivot = ProjectilePivots[_weaponPivotIdx];
                        defenseView.Shoot(pivot);
                        _weaponPivotIdx++;
                        if (_weaponPivotIdx == ProjectilePivots.Count)
                        {
                            _weaponPivotIdx = 0;
                        }
                    }
                    break;
            }

            // With no pivot, the projectile starts at this object's position. The current Status
            // and its duration travel with the projectile, so the hit applies them.
            Projectile projectile = new Projectile()
            {
                type = _projectileType,
                pivotOrigin = pivot != null ? pivot.position : transform.position,
                sourceLogic = _ownerEntity.Value.OwnerTargeteable,
                target = target.OwnerTargeteable,
                damage = damage * damageMultiplier,
                LayersToCheck = _layersToAttack,
                OwnerFaction = _ownerFaction,
                Status = Status,
                StatusDuration = _statusDuration
            };
            _projectilesController.Show(projectile.type, projectile);

            // A pending one-shot status has just been carried by this projectile. It is cleared
            // and the skill is reported as a success; this path reads Skill, so AssociateSkill
            // must have run.
            if (_skillDuration < 0)
            {
                if (_debugEnabled.Value)
                {
                    Debug.Log(gameObject.name + ":`projectile with one shot status effect! -> " + Status);
                }
                Status = StatusEffectLogic.EState.NONE;
                _statusDuration = 0;
                _skillDuration = 0;
                SetSkillAsExecuted(true);
                Skill.OnSkillHideFeedback?.Invoke();
            }
        }

        public void SetAttackAnimTrigger()
        {
            if (_animator != null)
            {
                _animator.SetTrigger("Attack");
            }
        }

        /// <summary>
        /// Null without a target, e.g. once the attack was toggled off.
        /// </summary>
        public Transform GetCurrentAttackTargeteableTransform()
        {
            if (TargeteableEntity == null || TargeteableEntity.Value == null)
            {
                return null;
            }
            return TargeteableEntity.Value.OwnerTargeteable.Health.transform;
        }

        /// <summary>
        /// Returns false when there is no target.
        /// </summary>
        public bool IsAttackTargetAlive()
        {
            if (TargeteableEntity == null || TargeteableEntity.Value == null)
            {
                return false;
            }
            return TargeteableEntity.Value.OwnerTargeteable.Health.IsAlive();
        }

        /// <summary>
        /// Passing true only raises AttackEnabled and MustAttack, leaving the target, phase flags
        /// and timer as they are; StartAttack is the full start. Passing false drops the target,
        /// both phase flags and both skill waits.
        /// </summary>
        public void ToggleAttack(bool toggle)
        {
            _attackEnabled.Value = toggle;

            _mustAttack.Value = toggle;

            if (!toggle)
            {
                _preAttacking.Value = false;
                _attacking.Value = false;

                TargeteableEntity.Value = null;
                IsSkillWaitingForProjectile = false;
                IsSkillWaitingForAttackCycle = false;
                
                if (_animator != null)
                {
                    _animator.SetBool("AttackToggle", false);
                }

                // A one-shot status that was never fired is cleared and reported as a failure,
                // which also finishes the skill through SetSkillAsExecuted.
                if (_skillDuration < 0)
                {
                    if (_debugEnabled.Value)
                    {
                        Debug.Log(gameObject.name + ":`deactivating one shot status effect! -> " + Status);
                    }
                    Status = StatusEffectLogic.EState.NONE;
                    _statusDuration = 0;
                    _skillDuration = 0;
                    SetSkillAsExecuted(false);
                    Skill.OnSkillHideFeedback?.Invoke();
                }
            }
        }
        
        #endregion

        #region Skills
        
        /// <summary>
        /// Runs once. It plugs SkillBhvrTree into the first slot of the main tree's "Skill Tree
        /// Reference" task. Each failed check logs and returns before IsSkillInitialized is set, so
        /// a later call can try again.
        /// </summary>
        public void InitializeSkill(CharacterView charView)
        {
            if (IsSkillInitialized) return;
            
            if (SkillBhvrTree == null)
            {
                Debug.LogError(charView.name + ": Trying to initialize a skill without SkillBhvrTree reference!");
                return;
            }
            
            BehaviorTreeReference skillTreeReference = BehaviorTree.FindTaskWithName("Skill Tree Reference") as BehaviorTreeReference;
            if (skillTreeReference == null)
            {
                Debug.LogError(charView.name + ": Skill Tree Reference task doesn't exist in BehaviorTree!");
                return;
            }

            if (skillTreeReference.externalBehaviors.Length < 1)
            {
                Debug.LogError(charView.name + ": Skill Tree Reference must have al least one element!");
                return;
            }
            
            skillTreeReference.externalBehaviors[0] = SkillBhvrTree;
            
            // Both skill flags are registered and then read back, as in the patrol and attack
            // setups.
            _isSkillWaitingForTarget = new SharedBool();
            _isSkillWaitingForTarget.Value = false;
            BehaviorTree.SetVariable("IsSkillWaitingForTarget", _isSkillWaitingForTarget);
            _isSkillWaitingForTarget = BehaviorTree.GetVariable("IsSkillWaitingForTarget") as SharedBool;

            _isSkillActive = new SharedBool();
            _isSkillActive.Value = false;
            BehaviorTree.SetVariable("IsSkillActive", _isSkillActive);
            _isSkillActive = BehaviorTree.GetVariable("IsSkillActive") as SharedBool;
            
            CharView = charView;
            IsSkillWaitingForProjectile = false;
            IsSkillWaitingForAttackCycle = false;
            CharView.IsSkillOnProgress = false;
            IsSkillInitialized = true;
        }

        /// <summary>
        /// Skill must be set before StartSkill, SetSkillAsExecuted or a one-shot consumption, all
        /// of which read its fields or events.
        /// </summary>
        public void AssociateSkill(Skill model)
        {
            Skill = model;
        }

        /// <summary>
        /// Needs InitializeSkill, which supplies CharView and the shared flags. Skills not aimed at
        /// Self make the tree wait for a target, and unless the range is Infinity the character
        /// moves to the given grid cell.
        /// </summary>
        public void StartSkill(int moveToPosX, int moveToPosY, bool roomTargeting)
        {
            if(Skill == null)
            {
                Debug.LogError("Trying to init a skill with an associated model!");
            }
            
            CharView.IsSkillOnProgress = true;
            // Marks the character as busy with a skill; SetSkillAsFinished restores ATTACK.
            CharView.AttackPriority = EAttackPriority.SKILL;
            if (Skill.TargetFocus != Skill.ETargetFocus.Self)
            {
                _isSkillWaitingForTarget.Value = true;
            }

            _isSkillActive.Value = true;

            if (Skill.Range != Skill.ERange.Infinity)
            {
                CharView.SquadController.MoveCharacterToPositionInGrid(CharView, moveToPosX, moveToPosY, roomTargeting);
            }
        }

        /// <summary>
        /// On success the skill state stays active for a later SetSkillAsFinished call; on failure
        /// the skill is finished right away.
        /// </summary>
        public void SetSkillAsExecuted(bool success)
        {
            Skill.OnSkillExecution?.Invoke(success);
            if (!success)
            {
                SetSkillAsFinished();
            }
        }

        public void SetSkillAsFinished()
        {
            _isSkillWaitingForTarget.Value = false;
            CharView.IsSkillOnProgress = false;
            CharView.AttackPriority = EAttackPriority.ATTACK;
            _isSkillActive.Value = false;
        }
        
        #endregion

        #region Status Effects

        /// <summary>
        /// Any earlier timer is stopped first. Example: skillDuration 5 clears the status after
        /// about 5 s, -1 makes it a one-shot, and 0 keeps it until the next call replaces it.
        /// </summary>
        public void SetOffensiveStatus(StatusEffectLogic.EState status, float skillDuration, float statusDuration)
        {
            Status = status;
            _statusDuration = statusDuration;
            _skillDuration = skillDuration;
            if (_offensiveStatusRoutine != null) StopCoroutine(_offensiveStatusRoutine);
            if (_skillDuration > 0)
            {
                _offensiveStatusRoutine = StartCoroutine(OffensiveStatusRoutine());
            }
        }

        /// <summary>
        /// Reads _skillDuration every frame, so a one-shot that clears it ends the loop early. A
        /// new status stops the earlier routine, so it cannot clear the newer status.
        /// </summary>
        private IEnumerator OffensiveStatusRoutine()
        {
            float currentTimer = 0;
            while (currentTimer < _skillDuration)
            {
                currentTimer += Time.deltaTime;
                yield return null;
            }
            
            if (_debugEnabled.Value)
            {
                Debug.Log(this.gameObject.name + ": finishing skill routine -> " + Status);
            }
            // Resets the same three values as the one-shot paths in AttackTarget and ToggleAttack.
            _statusDuration = 0;
            _skillDuration = 0;
            Status = StatusEffectLogic.EState.NONE;
        }

        #endregion

        /// <summary>
        /// _mustAttack is only set by InitializeAttack, so the check skips ToggleAttack when no
        /// attack was ever set up.
        /// </summary>
        public void OnDeath()
        {
            if (_mustAttack != null) ToggleAttack(false);
            EndPatrol();
        }

        /// <summary>
        /// Each step is guarded by whether that part was ever initialised (EndPatrol guards
        /// itself).
        /// </summary>
        public void Clean()
        {
            // CharView is only set by InitializeSkill, so this skips entities without a skill.
            if (CharView != null)
            {
                SetSkillAsFinished();
            }

            if (_mustAttack != null)
            {
                ToggleAttack(false);
            }

            EndPatrol();
        }
    }
}
