/*
 * Runs one game character in the scene. Show binds a Character model to the character's movement,
 * health, status-effect, sight, AI and weapon components and resets its state, and Clean tears
 * that down so the view can be shown again with another model. The sight callbacks decide whether
 * to start an attack (SightOnBattle) or use a door (SightOnManagement). The AI's attack callbacks
 * return through OnAttack and OnResumeAttack, which then move, patrol or pick a new target. Health
 * and status callbacks keep the model's HealthPoints and IsDead in step and switch sight, movement
 * and attack on or off.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Projectiles;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Controllers.Squads;
using Zaltanix.Zombies.Model.Characters;
using zaltanix.core.model.character;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Obstacles;
using Zaltanix.Zombies.Views.Obstacles.Static;
using Zaltanix.Zombies.Views.Rooms;
using System.Collections;
using System.Collections.Generic;
using Zenject;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Characters
{
    /// <summary>
    /// Implements ITargeteable, so other characters' sight queries can return this view as a
    /// target; Show sets its TargeteableType to CHARACTER.
    /// </summary>
    public class CharacterView : View<Character>, ITargeteable
    {
        #region ZENJECT

        /// <summary>
        /// Filled by Zenject injection; Show and the callbacks use these without null checks, so
        /// injection must finish before Show runs.
        /// </summary>
        [Inject] protected PathfinderController PathfinderController;
        [Inject, HideInInspector] public BaseCampController BaseCampController;
        [Inject] private BattleController _battleController;
        [Inject] public SquadController SquadController;
        [Inject] private WeaponController _weaponController;
        [Inject, HideInInspector] public ProjectilesController ProjectileController;
        [Inject, HideInInspector] public CharactersController CharacterController;
        [Inject] private SkillController _skillController;

        #endregion

        #region VARIABLES


        /// <summary>
        /// Never fetched in code, unlike Health, StatusEffect and AiController, so it must already
        /// be assigned before Show, which hands it to the AI and initializes it.
        /// </summary>
        public SightLogic SightLogic;
        /// <summary>
        /// While true, SightOnBattle starts no attacks, damage triggers no counterattack, and
        /// OnResumeAttack skips picking a new target; Show resets it to false.
        /// </summary>
        public bool IsSkillOnProgress;

        private float _currentRoomDetectionLapse;
        private float _currentEndCombatLapse;
        private Vector3 previousPosition;

        private Transform cachedTransform;

        #endregion
        #region GETTERS

        public MovementController MovementController { get; private set; }
        public Vector3 Position { get { return transform.position; } }
        public HealthLogic Health { get; private set; }
        public StatusEffectLogic StatusEffect { get; private set; }
        public Faction Faction { get { return Model.Faction; } }
        public List<WeaponView> weaponViews { get; private set; }
        /// <summary>
        /// Both are -1 when there is no room target; Show sets that, and SetRoomTargeting overrides
        /// it.
        /// </summary>
        public int RoomTargetingXIndex { get; private set; }
        public int RoomTargetingYIndex { get; private set; }
        public bool IsVisible { get; private set; }
        /// <summary>
        /// Grid cell of the assigned room, or -1 on both axes when there is none; set in Show and
        /// refreshed by GetAssignedPosition.
        /// </summary>
        public int RoomGridX { get; private set; }
        public int RoomGridY { get; private set; }
        public ETargeteableType TargeteableType { get; private set; }
        public AIEntityController AiController { get; private set; }

        #endregion


        #region SETUP

        public List<Transform> WeaponPivots;
        public BoxCollider CoreCollider;
        public GameObject ModelContainer;
        public HealthBar HealthBar;
        private Renderer[] _renderers;
        /// <summary>
        /// MOVE makes SightOnBattle refuse every new target; Show resets it to ATTACK.
        /// </summary>
        public EAttackPriority AttackPriority;

        /// <summary>
        /// Injected with the "player" id; UpdateFactionVisuals compares the model's faction against
        /// it to pick the tint.
        /// </summary>
        [Inject(Id = "player")]
        private Faction _playerFaction;

        public bool IsPlayerFaction;

        /// <summary>
        /// Components are fetched only while their properties are null, so a reused view keeps the
        /// ones it already found. MovementController is set up first because the attack setup
        /// further down takes its animator.
        /// </summary>
        protected override void Show(Character model)
        {
            cachedTransform = this.transform;
            // The GameObject takes the model Id as its name, which the log messages below print.
            name = model.Id;

            // Character components setup
            MovementController = GetComponent<MovementController>();
            MovementController.Initialize(this);

            IsSkillOnProgress = false;
            // Cleared so a reused view does not start out dead; SetCharacterAsDead does nothing
            // while IsDead is true.
            model.IsDead = false;
            RoomTargetingXIndex = -1;
            RoomTargetingYIndex = -1;

            // Health and HealthLogic setup
            if (Health == null) Health = GetComponent<HealthLogic>();
            // Every Show restores full health, overwriting whatever HealthPoints the model held.
            model.HealthPoints = model.HealthPointCapacity;
            HealthBar.AssociateWith(model);
            // Health receives OnReceiveDamage and SetCharacterAsDead as its callbacks; the final
            // flag is true only for the Fighter role.
            Health.Initialize(model.HealthPointCapacity, Model.Level, HealthBar.gameObject, OnReceiveDamage, this.SetCharacterAsDead,
                    model.Role == CharacterStaticModel.ERole.Fighter);

            // Status Effects setup
            if (StatusEffect == null) StatusEffect = GetComponentInChildren<StatusEffectLogic>();
            StatusEffect.Initialize(this.OnStatusGiven, this.OnStatusRemoved);

            // Builds one bitmask with a bit per named layer, shared by attack and sight. For
            // example, layers 8, 9 and 10 would give 256 | 512 | 1024 = 1792.
            string[] layerNames = new string[]{"Obstacle", "Characters", "DoorObstacle"};
            int attackTargetLayers = 0;
            for (int i = 0; i < layerNames.Length; ++i) attackTargetLayers |= 1 <<  UnityEngine.LayerMask.NameToLayer(layerNames[i]);

            if (AiController == null) AiController = GetComponentInChildren<AIEntityController>();
            AiController.Initialize(this, SightLogic);
            // Only zombies get the AI skill setup; any role's skill is still tied to this view on
            // the next line.
            if (Model.Role == CharacterStaticModel.ERole.Zombie) AiController.InitializeSkill(this);
            if (Model.Skill != null) Model.Skill.AssociateTo(this);
            AiController.EnableBehaviourTree();
            AiController.ConfigurePatrol();

            // Workers get no attack setup; SightOnBattle also skips its already-attacking check
            // for them.
            if (Model.Role != CharacterStaticModel.ERole.Worker)
            {
                // Attack duration, range and damage are all read at the model's current level.
                AiController.InitializeAttack(Model.GetAttackDuration(Model.Level), Model.GetRangeOfAttack(Model.Level), true,
                        attackTargetLayers, "Bullet", Model.Faction, 
                        Model.GetDamage(Model.Level).Amount, OnAttack, OnResumeAttack, MovementController.GetAnimator());
            }

            // Sight uses the same layer mask as the attack and calls back into SightOnBattle and
            // SightOnManagement.
            SightLogic.Initialize(Model.GetRangeOfSight(Model.Level), attackTargetLayers, this.SightOnBattle, this.SightOnManagement);

            this.previousPosition = cachedTransform.position;
            this._currentRoomDetectionLapse = 0;
            this._currentEndCombatLapse = Mathf.Infinity;

            // Weapons exist only for non-workers whose WeaponType is not "none"; then each pivot
            // gets its own weapon view. Otherwise weaponViews stays null, which Clean checks.
            if (Model.Role != CharacterStaticModel.ERole.Worker && Model.WeaponType.Equals("none") == false)
            {
                this.weaponViews = new System.Collections.Generic.List<WeaponView>();
                for (int i = 0; i < this.WeaponPivots.Count; ++i) {
                    Weapon weapon = new Weapon(new WeaponStaticModel() { weapon_id = Model.WeaponType, weapon_type = "normal" });
                    weaponViews.Add(this._weaponController.Show(weapon, WeaponPivots[i]));
                }
            }

            // SetCharacterAsDead disables this collider, so a reused view turns it back on here.
            CoreCollider.enabled = true;
            _renderers = ModelContainer.GetComponentsInChildren<Renderer>();
            AttackPriority = EAttackPriority.ATTACK;

            // RoomGrid positioning
            if (model.AssignedRoom != null)
            {
                RoomGridX = this.Model.AssignedRoom.X;
                RoomGridY = this.Model.AssignedRoom.Y;
            }
            else
            {
                RoomGridX = -1; RoomGridY = -1;
            }

            this.UpdateFactionVisuals();

            this.TargeteableType = ETargeteableType.CHARACTER;
            this.IsVisible = true;
        }

        /// <summary>
        /// Model and AiController are used without null checks, so Clean expects Show to have run
        /// first. All child animators are rebound and get the "Reset" trigger, so the next Show
        /// starts from a clean animation state.
        /// </summary>
        public override void Clean()
        {
            if (this.weaponViews != null) {
                for (int i = 0; i < this.weaponViews.Count; ++i) _weaponController.FreeView(this.weaponViews[i]);
                this.weaponViews = null;
            }

            if (this.MovementController != null)
            {
                MovementController.Stop(true);
            }

            if (this.Health != null)
            {
                Health.Clean();
            }

            if (this.SightLogic != null)
            {
                this.SightLogic.Clean();
            }

            this.CleanOnSkillTrigger();

            Animator[] animators = this.GetComponentsInChildren<Animator>();
            for (int i = 0; i < animators.Length; ++i) {
                animators[i].Rebind();
                animators[i].SetTrigger("Reset");
            }

            AiController.Clean();
            // Stops a skill coroutine still running on this component before the base view is
            // cleaned.
            if (Model.Skill != null && Model.Skill.TriggeredSkillRoutine != null) StopCoroutine(Model.Skill.TriggeredSkillRoutine);
            base.Clean();
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Being in combat is read straight from the AI's attacking flag.
        /// </summary>
        public bool IsInCombat() { return AiController.IsAttacking; }

        /// <summary>
        /// Makes a UI health bar appear 
        /// </summary>
        public void ShowHealth()
        {
            Health.ShowHealth();
        }

        /// <summary>
        /// Called each time this entity takes damage
        /// </summary>
        public void OnReceiveDamage(Transform source)
        {
            // Health holds the real value; the model only copies CurrentLife after each hit.
            Model.HealthPoints = this.Health.CurrentLife;

            // Only a character that is looking, not attacking, not running a skill and not already
            // following a target moves toward the attacker.
            if (SightLogic.IsLooking() && AiController.IsAttacking == false && IsSkillOnProgress == false && MovementController.IsFollowingTarget == false)
            {
                Debug.Log(this.name + " -> Counterattack! Moving closer of attacker, source: " + source.gameObject.name);
                MovementController.FollowTarget(source);
            }
        }

        public void SetCharacterAsDead()
        {
            // Guards against a second death, which would otherwise notify the battle controller
            // twice.
            if (Model.IsDead)
            {
                Debug.LogWarning(name + " is set as already dead!");
                return;
            }

            this.MovementController.EndPatrol();

            Model.IsDead = true;
            Model.HealthPoints = 0;

            // The skill is told it is disabled before the battle controller learns of the death.
            if (Model.Skill != null) Model.Skill.OnSkillDisabled?.Invoke();

            _battleController.OnCharacterDead(Model.Id);
            SightLogic.ToggleLooking(false);
            CoreCollider.enabled = false;
            Health.Clean();
            // Cancelling every status calls back into OnStatusRemoved; the IsAlive check there
            // keeps a cleared stun from turning sight and movement back on.
            StatusEffect.CancelAllStatus();

            MovementController.OnDeath();
            AiController.OnDeath();
        }
        #endregion

        #region SightLogic Behaviour

        /// <summary>
        /// Returns true only when it starts an attack. Each guard before the enemy lookup returns
        /// false: battle paused, dead, skill running, already attacking (non-workers only), MOVE
        /// priority, or a z position at or past ZAxisLimit.
        /// </summary>
        public bool SightOnBattle()
        {
            if (_battleController.IsBattlePaused())
                return false;

            if (Health.IsAlive() == false)
                return false;

            if (IsSkillOnProgress)
                return false;

            if (Model.Role != CharacterStaticModel.ERole.Worker && AiController.IsAttacking)
                return false;

            if (AttackPriority == EAttackPriority.MOVE)
                return false;

            if (transform.position.z >= CharacterController.ZAxisLimit)
                return false;
            
            // Only the single nearest enemy is considered; if it is rejected below, no farther
            // enemy is tried.
            List<ITargeteable> enemies = SightLogic.GetNearestEnemies(1, Model.Faction, ETargeteableType.MAX);

            if (enemies.Count < 1)
                return false;

            // The cast expects every sighted enemy to be an IUpdatableView with a GameObject.
            IUpdatableView enemyView = enemies[0] as IUpdatableView;

            // A door is attacked only when it is the next door on this character's own path
            // (looked up with -1); a stopped character is set moving again first.
            DoorObstacleView closeDoor = enemyView.GameObject.GetComponent<DoorObstacleView>();
            if (closeDoor != null)
            {
                DoorObstacleView nextDoor = MovementController.GetNextDoorInPath(-1);
                if (nextDoor == null || nextDoor.Model.Id != closeDoor.Model.Id)
                {
                    return false;
                }

                if (MovementController.IsOnMovement == false)
                    this.MovementController.ResumeAfterAttack();
            }
            else
            {
                // Enemies inside a fogged room are ignored; an enemy outside any room passes this
                // check.
                RoomView enemyRoomView = BaseCampController.View.GetRoomViewFromWorld(enemyView.GameObject.transform.position);

                if (enemyRoomView != null && enemyRoomView.IsFogOfWarEnabled)
                    return false;

                // Patrol ends before the chase, and the "ZombieCinematic" template attacks in
                // place without following.
                if (MovementController.Patrolling) EndPatrol();
                if (Model.TemplateId.Equals("ZombieCinematic") == false)
                {
                    MovementController.FollowTarget(enemyView.GameObject.transform);
                }
            }

            AIEntityController damageableAiController = enemyView.GameObject.GetComponent<AIEntityController>();

            AiController.StartAttack(damageableAiController);
            return true;
        }

        /// <summary>
        /// Returns true only after a friendly door's "Management" action fires, and only when that
        /// door is the next one on the path, looked up with 1 where SightOnBattle passes -1.
        /// </summary>
        public bool SightOnManagement()
        {
            List<ITargeteable> friends = SightLogic.GetNearestFriends(1, Model.Faction, ETargeteableType.DOOR);

            if (friends.Count < 1)
                return false;

            IUpdatableView friendView = friends[0] as IUpdatableView;

            ObstacleView obstacleView = friendView.GameObject.GetComponent<ObstacleView>();

            if (obstacleView != null)
            { // GET NEXT DOOR AND IF IS EQUALS TO THIS ONE BY ID, USE IT
                DoorObstacleView originDoor = MovementController.GetNextDoorInPath(1);
                if (originDoor == null || originDoor.Model.Id != obstacleView.Model.Id)
                {
                    return false;
                }

                obstacleView.OnAction("Management");
                return true;
            }

            return false;
        }
        #endregion

        #region NEW AI
        /// <summary>
        /// Passed to the AI as its attack callback; forwards to movement only while alive and
        /// either attacking or waiting for a skill projectile.
        /// </summary>
        public void OnAttack(Transform t)
        {
            if (Health.IsAlive() == false)
                return;

            if (AiController.IsAttacking == false && AiController.IsSkillWaitingForProjectile == false)
                return;

            MovementController.OnAttack(t);
        }

        /// <summary>
        /// After an attack, the character stops and first tries to pick a new target through
        /// SightOnBattle (skipped while a skill runs). If no attack starts, it either patrols after
        /// a short delay or resumes its path.
        /// </summary>
        public void OnResumeAttack()
        {
            if (Health.IsAlive() == false)
                return;

            MovementController.Stop(false);

            if (IsSkillOnProgress == false && SightOnBattle() && AttackPriority == EAttackPriority.ATTACK)
            {
                return;
            }

            if (MovementController.MustPatrol)
            {
                StartCoroutine(WaitAndStartPatrol());
            }
            else
            {
                MovementController.ResumeAfterAttack();
            }
        }

        /// <summary>
        /// Waits a random 0 to 0.5 seconds, then checks again, because the character may have died
        /// or started a new attack during the wait.
        /// </summary>
        private IEnumerator WaitAndStartPatrol()
        {
            yield return new WaitForSeconds(Random.Range(0f, 0.5f));

            if (Health.IsAlive() == false)
                yield break;

            if (AiController.IsAttacking)
                yield break;

            StartPatrol();
        }

        /// <summary>
        /// Sets this AIEntity's target location by searching at each BaseRoom
        /// </summary>
        public void SetRoomTargeting(int x, int y)
        {
            RoomTargetingXIndex = x;
            RoomTargetingYIndex = y;
        }

        /// <summary>
        /// Gets the position assigned at the room for this character
        /// </summary>
        /// <returns></returns>
        public Vector3 GetAssignedPosition()
        {
            // Returns Vector3.zero both when no room is assigned and when the model is not in the
            // room's character list.
            RoomModel assignedRoom = Model.AssignedRoom;
            if (assignedRoom == null)
                return Vector3.zero;

            List<Character> selectedCharacters = assignedRoom.Characters;

            for (int i = 0; i < selectedCharacters.Count; i++)
            {
                Character characterFromRoom = selectedCharacters[i];

                if (characterFromRoom.Id.Equals(Model.Id) && assignedRoom != null)
                {
                    // RoomGrid positioning
                    RoomGridX = assignedRoom.X;
                    RoomGridY = assignedRoom.Y;

                    int slotCount = assignedRoom.CharactersSlotsCount;
                    float cellWidth = assignedRoom.Width / (float)slotCount;
                    // The character's index in the room list is its sector offset. For example,
                    // room X 3, index 2 and sector width 4 give (3 + 2) * 4 = 20. Y is the room
                    // row plus the node offset, and Z is the node depth.
                    float selectedPosX = (assignedRoom.X + i) * PathfinderController.SectorDimensions.x;
                    float selectedPosY = assignedRoom.Y * PathfinderController.SectorDimensions.y + PathfinderController.NodeYAxisOffset;

                    Vector3 pointOfRoom = new Vector3(selectedPosX, selectedPosY, PathfinderController.NodeZDepth);
                    return pointOfRoom;
                }
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Does nothing when there are no patrol points or a patrol is already running; movement is
        /// flagged as patrolling before the AI is given the route.
        /// </summary>
        public void StartPatrol() {
            List<Vector3> patrolPoints = this.GetRoomPatrolPoints();

            if (patrolPoints.Count > 0 && MovementController.Patrolling == false) {
                MovementController.SetAsPatrolling();
                AiController.RunPatrol(patrolPoints);
            }
        }

        /// <summary>
        /// Both movement and AI must end the patrol, or one of them keeps the patrol state.
        /// </summary>
        public void EndPatrol() {
            MovementController.EndPatrol();
            AiController.EndPatrol();
        }

        /// <summary>
        /// An empty list, with no room or when the model is not a fighter there (index -1), makes
        /// StartPatrol do nothing.
        /// </summary>
        private List<Vector3> GetRoomPatrolPoints() {
            List<Vector3> patrolPoints = new List<Vector3>();

            RoomModel room = Model.AssignedRoom;
            if (room == null) {
                return patrolPoints;
            }

            int fighterIndex = room.GetFighterIndex(Model);
            if (fighterIndex == -1) {
                return patrolPoints;
            }

            // The edge points lie one offset past each room edge. For example, X 2, Width 3,
            // sector 4 and offset 1 give next = (2 + 3 - 1) * 4 + 1 = 17 and prev = 2 * 4 - 1 = 7.
            float nextPosX = (room.X + room.Width - 1) * PathfinderController.SectorDimensions.x + CharacterController.PatrolOffsetNearDoors;
            float prevPosX = room.X * PathfinderController.SectorDimensions.x - CharacterController.PatrolOffsetNearDoors;
            float lineY = room.Y * PathfinderController.SectorDimensions.y + PathfinderController.NodeYAxisOffset;

            patrolPoints.Add(new Vector3(nextPosX, lineY, PathfinderController.NodeZDepth - 1f));
            patrolPoints.Add(new Vector3(prevPosX, lineY, PathfinderController.NodeZDepth - 1f));

            // Fighters that are neither first nor last also patrol their own slot, giving the
            // route slot, right edge, slot, left edge. Z grows by the index: depth 10 and index 2
            // give 10 - 1 + 2 = 11.
            if (fighterIndex > 0 && fighterIndex < Model.AssignedRoom.FightersCount - 1) {
                float fighterPosX = (room.X + fighterIndex) * PathfinderController.SectorDimensions.x;
                patrolPoints.Insert(0, new Vector3(fighterPosX, lineY, PathfinderController.NodeZDepth - 1f + fighterIndex * (1f))); // z+1 for each index
                patrolPoints.Insert(2, new Vector3(fighterPosX, lineY, PathfinderController.NodeZDepth - 1f + fighterIndex * (1f))); // z+1 for each index
            }

            return patrolPoints;
        }

        #endregion

        #region STATES
        public void SetPriorityToAttack()
        {
            AttackPriority = EAttackPriority.ATTACK;
        }

        /// <summary>
        /// While MOVE is set, SightOnBattle refuses every target, so the character keeps moving
        /// instead of stopping to fight.
        /// </summary>
        public void SetPriorityToMove()
        {
            AttackPriority = EAttackPriority.MOVE;
        }


        /// <summary>
        /// Health always records the status. Only STUNNED changes behaviour here: sight, movement
        /// and attack are switched off and the animator's "StunToggle" is set.
        /// </summary>
        public void OnStatusGiven(StatusEffectLogic.EState state)
        {
            Debug.Log(this.name + ": OnStatusGiven -> " + state.ToString());

            Health.ApplyStatusEffect(state);

            switch (state)
            {
                case StatusEffectLogic.EState.STUNNED:
                    SightLogic.ToggleLooking(false);
                    MovementController.ToggleMovementLogic(false, false);
                    AiController.ToggleAttack(false);

                    MovementController.Locomotion.animator.SetBool("StunToggle", true);

                    break;

                case StatusEffectLogic.EState.WEAKNESS:
                    break;
            }
        }

        public void OnStatusRemoved(StatusEffectLogic.EState state)
        {
            Debug.Log(this.name + ": OnStatusRemoved -> " + state.ToString());

            // Health drops the effect whether alive or not; only the follow-up below depends on
            // being alive.
            Health.RemoveStatusEffect(state);

            // Statuses removed after death (CancelAllStatus runs on death) must not switch sight
            // or movement back on. The stun cleared the attack's target, so sight starts a new one.
            if (Health.IsAlive())
            {
                switch (state)
                {
                    case StatusEffectLogic.EState.STUNNED:
                        SightLogic.ToggleLooking(true);
                        MovementController.ToggleMovementLogic(true, true);

                        MovementController.Locomotion.animator.SetBool("StunToggle", false);
                        break;

                    case StatusEffectLogic.EState.WEAKNESS:
                        break;
                }
            }
        }
        #endregion

        #region FACTION

        /// <summary>
        /// The two tints are picked by comparing the model's faction with the injected player
        /// faction.
        /// </summary>
        [SerializeField]
        public Color allyFactionColor;

        [SerializeField]
        public Color enemyFactionColor;

        private void UpdateFactionVisuals()
        {
            Color factionColor = Model.Faction == _playerFaction ? allyFactionColor : enemyFactionColor;

            // Every active IColorable in the hierarchy gets the same faction color.
            IColorable[] colorables = GetComponentsInChildren<IColorable>();

            for (int i = 0; i < colorables.Length; i++)
            {
                colorables[i].Paint(factionColor);
            }
        }

        #endregion

        #region Visibility
        /// <summary>
        /// Visibility also switches sight, so a hidden character stops looking for targets.
        /// </summary>
        public void MakeVisible()
        {
            IsVisible = true;
            this.SightLogic.ToggleLooking(true);
        }

        public void MakeInvisible()
        {
            IsVisible = false;
            this.SightLogic.ToggleLooking(false);
        }
        #endregion

        #region Skills

        /// <summary>
        /// Holds at most one callback: a new Set replaces the old one, Clean clears it, and
        /// OnSkillTrigger does nothing while it is null.
        /// </summary>
        private System.Action _onSkillTrigger;

        public void SetOnSkillTrigger(System.Action onSkill) {
            _onSkillTrigger = onSkill;
        }

        public void CleanOnSkillTrigger() {
            _onSkillTrigger = null;
        }

        public void OnSkillTrigger() {
            _onSkillTrigger?.Invoke();
        }

        #endregion

        void FixedUpdate() {

        }
    }
}
