/*
 * Displays one fixture placed in a base-camp room, wires it into combat, and lets the player move
 * and turn it inside its room. Show must run first: it finds the room view, the child health,
 * status, sight and AI components and the snapped dragger, and for Trap-type models it sets up
 * attack and sight. In edit mode, Select lifts the model out of the room grid and turns on
 * dragging. Each drag step checks the cell and colours the child state validables, and Deselect
 * writes the final cell back to the model and the room. In combat, sight calls SightOnAttack, the
 * AI calls StartAttack, and ResumeAfterAttack either looks for the next target or stops looking,
 * depending on attackAsCycle.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Resources;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Behaviours.Rooms;
using Zaltanix.Zombies.Utils.Input;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using DG.Tweening;
using UnityEngine;
using Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours;

namespace Zaltanix.Zombies.Views.Rooms.Improvements {
	/// <summary>
	/// Implements ITargeteable so other AI can aim at it; Show sets its TargeteableType to DEFENSE.
	/// </summary>
	public class RoomImprovementView : View<RoomImprovement>, ITargeteable {
		[Inject] protected RoomImprovementsController _roomImprovementController;
		[Inject] protected BaseCampController _baseCampController;
		[Inject] protected CharactersController _charactersController;
		[Inject] protected RoomController _roomsController;
		[Inject] protected OneShotFXSystem _fxSystem;

		/// <summary>
		/// Taken from this object in Show and kept disabled until MakeMovable, so the fixture
		/// cannot be dragged outside edit mode.
		/// </summary>
		SnappedDragOverGrid _snappedDrag;
		protected RoomView _roomView;

		/// <summary>
		/// The cell the fixture last validly held in its room; an invalid drop snaps back here.
		/// </summary>
		Vector2 _originalGridPosition;

		[Header("References")]
        public Animation animationController;
		public BoxCollider coreCollider;
		
		[Header("Resources")]
		public Material normalMaterial;
		public Material selectedMaterial;
		/// <summary>
		/// All renderers under ImprovemntContainer, inactive ones included; Deselect sets each back
		/// to normalMaterial.
		/// </summary>
		Renderer[] _renderers;
		Tween _materialTween;

		public Transform ImprovemntContainer;
		public GameObject RotateButton;
		[Header("Rotate button offsets for positions in room")]
		public float RotateBtnGroundHeight = 2f;
		public float RotateBtnCeilingHeight = -0.5f;
		[Header("Horizontal offset")]
		public float HorizontalOffset = 0.25f;
		private float _obstacleDetectionLapse = 0.07f;
		private float _currentObstacleDetectionLapse;

		Vector3 _lookingAtVector;
		/// <summary>
		/// False unless a subclass sets it before base.Show; it decides which branch
		/// ResumeAfterAttack takes.
		/// </summary>
		protected bool attackAsCycle;
		public Faction CurrentFaction;
		[Inject(Id = "player")]
		Faction _playerFaction;
		public bool IsPlayerFaction;
		ISelectable[] _selectables;
		IStateValidable[] _stateValidables;

		public bool IsPositionValid { get; private set; }
		public bool IsSelected { get; private set; }
		public Vector3 Position => transform.position;
		public HealthLogic Health { get; private set; }
		public StatusEffectLogic StatusEffect { get; private set; }
		public Faction Faction => Model.Faction;
		public bool IsVisible { get; private set; }
		public int RoomGridX { get; private set; }
		public int RoomGridY { get; private set; }
		public ETargeteableType TargeteableType { get; private set; }
		public SightLogic SightLogic { get; private set; }
		public AIEntityController AiController { get; private set; }


		/// <summary>
		/// Set by every snapped drag step and cleared by MakeMovable, so a click with no movement
		/// does not end the edit in OnDragEnd.
		/// </summary>
		bool _positionChanged;
		/// <summary>
		/// Follows the last LookLeft/LookRight call, not Model.Orientation; Rotate flips on this
		/// flag.
		/// </summary>
		bool _lookingRight;
		/// <summary>
		/// The null checks mean each child component is looked up only once and reused if the view
		/// is shown again, and StatusEffect gets its callbacks only on that first lookup. Health
		/// and sight search inactive children too; status and AI search active ones only.
		/// </summary>
		protected override void Show(RoomImprovement model) {
            _roomView = _baseCampController.GetRoomInBaseById(Model.RoomId);
			_snappedDrag = gameObject.GetComponent<SnappedDragOverGrid>();
			_snappedDrag.enabled = false;
			_selectables = GetComponentsInChildren<ISelectable>();
			_stateValidables = GetComponentsInChildren<IStateValidable>();

			if(Health == null) {
				Health = GetComponentInChildren<HealthLogic>(true);
			}

			if (StatusEffect == null) {
				StatusEffect = GetComponentInChildren<StatusEffectLogic>();
				StatusEffect.Initialize(OnStatusGiven, OnStatusRemoved);
			}

			//Check if there is a SightLogic component
			if(SightLogic == null) {
				SightLogic = GetComponentInChildren<SightLogic>(true);
			}

			// The model's health is reset to full on every Show before Health is initialised with
			// the same capacity, so a re-shown fixture starts undamaged.
			model.HealthPoints = model.HealthPointsCapacity;
                Health.Initialize(model.HealthPointsCapacity, model.Level,
                    null,
                    OnReceiveDamage, OnDeath, false);

            // Configure AI
            string projectileType;

            // Template names not listed fall back to "Bullet", so a new weapon without its own
            // case still gets a projectile type.
            switch(Model.Template.name){
                 case "cannon":
                    projectileType = "Cannon";
                    break;
                case "machinegun":
                    projectileType = "Bullet";
                    break;
                case "grenade_launcher":
                    projectileType = "Grenade";
                    break;
                default:
                    projectileType = "Bullet";
                    break;
            }

            // The mask sets one bit for each named layer; if "CharacterBody" were layer 9, the
            // mask would be 1 << 9 = 512.
            string[] collisionLayers = new string[] { "CharacterBody" };
            int collisionLayerMask = 0;
            for(int i = 0; i < collisionLayers.Length; i++)
                collisionLayerMask |= 1 << LayerMask.NameToLayer(collisionLayers[i]);

		    if (AiController == null) {
                AiController = GetComponentInChildren<AIEntityController>();
            }

            // Every fixture gets its AI initialised, but only Trap-type models get a behaviour
            // tree, attack settings and a sight callback; other types never call SightOnAttack
            // through sight.
            AiController.Initialize(this, SightLogic);
            if (Model.Type == ERoomImprovementType.Trap)
            {
                AiController.EnableBehaviourTree();
                AiController.InitializeAttack(
                    Model.GetAttackDuration(Model.Level),
                    Model.GetRangeOfAttack(Model.Level),
                    attackAsCycle, // Is cycle?
                    collisionLayerMask,
                    projectileType,
                    Model.Faction,
                    Model.GetDamage(Model.Level).Amount,
                    StartAttack,
                    ResumeAfterAttack);
                SightLogic.Initialize(
                    Model.GetRangeOfSight(Model.Level),
                    collisionLayerMask,
                    SightOnAttack);
            }

			// Crates skip orientation, and an orientation of None leaves the default facing with
			// _lookingRight false.
			if (!model.Template.id.Equals("materialCrate") && !model.Template.id.Equals("fakeCrate"))
			{
				switch (model.Orientation)
				{
					case RoomImprovement.EOrientation.Left:
						LookLeft();
						break;
					case RoomImprovement.EOrientation.Right:
						LookRight();
						break;
				}
			}

			// Resets edit state: the current cell is taken as valid and the core collider starts
			// off.
			_originalGridPosition = new Vector2(model.X, model.Y);
			IsPositionValid = true;
			coreCollider.enabled = false;
			// Half the sector size is passed to the dragger as the cell-centre offset.
			var sectorCenter = _roomsController.SectorDimensions * 0.5f;
			_snappedDrag.Initialize(_roomView.mouseToGrid, sectorCenter.x, sectorCenter.y, _roomView.Model.Width, _roomView.Model.Height);
			// Clean removes these two handlers, so each Show should be paired with a Clean to
			// avoid double handlers.
			_snappedDrag.OnPositionChanged += OnPositionChange;
			_snappedDrag.OnDragEnd += OnDragEnd;
			_renderers = ImprovemntContainer.GetComponentsInChildren<Renderer>(true);
            RotateButton.SetActive(false);
			// These hold the room's grid cell in the base, not the fixture's cell in the room.
			RoomGridX = _roomView.Model.X;
			RoomGridY = _roomView.Model.Y;
			TargeteableType = ETargeteableType.DEFENSE;
			IsVisible = true;
			CurrentFaction = Model.Faction;
			// The fixture ends Show invisible, with sight not looking, until MakeVisible is
			// called.
			MakeInvisible();
		}

		/// <summary>
		/// Unhooks the drag events and cleans health and sight; the status effects and AI
		/// controller are not reset here.
		/// </summary>
		public override void Clean() {
			_snappedDrag.OnPositionChanged -= OnPositionChange;
			_snappedDrag.OnDragEnd -= OnDragEnd;
			Health.Clean();
			if(SightLogic != null) {
				SightLogic.Clean();
			}
			_selectables = null;
			base.Clean();
		}

		/// <summary>
		/// Visibility here only flags the state and turns sight looking on or off; renderers are
		/// not touched.
		/// </summary>
		public void MakeVisible() {
			IsVisible = true;
			if(SightLogic != null) {
				SightLogic.ToggleLooking(true);
			}
		}

		public void MakeInvisible() {
			IsVisible = false;
			if(SightLogic != null) {
				SightLogic.ToggleLooking(false);
			}
		}

		#region Selection
		/// <summary>
		/// Every snapped step hides the rotate button and checks the new cell again.
		/// </summary>
		void OnPositionChange(Vector2 gridPosition) {
            RotateButton.SetActive(false);
			CheckPosition(gridPosition);
			_positionChanged = true;
		}

		/// <summary>
		/// An invalid or unmoved drop leaves the fixture selected and draggable, so the player must
		/// drop it on a valid cell to end the edit this way.
		/// </summary>
		void OnDragEnd(Vector2 gridPosition) {
			if(_positionChanged && IsValidPosition(_roomView.Model, (int)gridPosition.x, (int)gridPosition.y)) {
				Deselect();
			}
		}

		public void MakeMovable() {
			_positionChanged = false;
			_snappedDrag.enabled = true;
            RotateButton.SetActive(true);
		}

		public void MakeStatic() {
			_snappedDrag.enabled = false;
            RotateButton.SetActive(false);
		}

		public void SetPosition(Vector3 position) {
			transform.position = position;
		}

		/// <summary>
		/// Moves the fixture onto the ground or ceiling row of the room and sets the rotate button
		/// to the matching height; any other position leaves the transform where it is.
		/// </summary>
		public void SetPivotPosition(Vector2 gridPosition) {
			var nodePos = RotateButton.transform.localPosition;
			switch(Model.Position) {
				case RoomImprovement.EPosition.Ground:
					SetPosition(_roomView.GridToGroundPosition(gridPosition));
					nodePos.y = RotateBtnGroundHeight;
					break;
				case RoomImprovement.EPosition.Ceiling:
					SetPosition(_roomView.GridToCeilingPosition(gridPosition));
					nodePos.y = RotateBtnCeilingHeight;
					break;
			}
			RotateButton.transform.localPosition = nodePos;
		}

		/// <summary>
		/// A cell is accepted when it is empty or holds this same model. Ground fixtures then need
		/// y == 0, and ceiling fixtures need the top row, so a room of Height 3 allows only y == 2.
		/// Other positions are never valid.
		/// </summary>
		public bool IsValidPosition(RoomModel room, int x, int y) {
			var existingImprovement = room.GetImprovement(x, y);
			if(existingImprovement == null || existingImprovement.Id == Model.Id) {
				switch(Model.Position) {
					case RoomImprovement.EPosition.Ground:
						return y == 0;
					case RoomImprovement.EPosition.Ceiling:
						return y == (room.Height - 1);
				}
			}
			return false;
		}

		/// <summary>
		/// The float grid values are cast to int, which truncates toward zero; the visual feedback
		/// is refreshed even when validity did not change.
		/// </summary>
		void CheckPosition(Vector2 gridPosition) {
			var gridPosX = (int)gridPosition.x;
			var gridPosY = (int)gridPosition.y;
			var isPositionValid = IsValidPosition(_roomView.Model, gridPosX, gridPosY);

			if(isPositionValid != IsPositionValid) {
				IsPositionValid = isPositionValid;
			}
			UpdatePositionValidationVisualFeedback(IsPositionValid);
		}

		public void UpdatePositionValidationVisualFeedback(bool isValid) {
			for(int i = 0; i < _stateValidables.Length; i++) {
				if(isValid) {
					_stateValidables[i].AsValid();
				} else {
					_stateValidables[i].AsInvalid();
				}
			}
		}

		public bool HasOrientation() {
			return !Model.Orientation.Equals(RoomImprovement.EOrientation.None);
		}

		/// <summary>
		/// Flips facing without touching Model.Orientation; OnRotateButtonClick is the path that
		/// also updates the model.
		/// </summary>
		public void Rotate() {
			if(_lookingRight)
				LookLeft();
			else
				LookRight();
		}

		/// <summary>
		/// Turns the container 180° on Y and shifts it to +HorizontalOffset over 0.25 s; LookRight
		/// mirrors this to 0° and -HorizontalOffset. With the default 0.25, the container sits at x
		/// = 0.25 facing left and at x = -0.25 facing right.
		/// </summary>
		public void LookLeft() {
			var localPosition = ImprovemntContainer.localPosition;
			localPosition.x = HorizontalOffset;
			ImprovemntContainer.DORotate(new Vector3(0f, 180f, 0f), 0.25f).SetEase(Ease.OutCubic);
			ImprovemntContainer.DOLocalMove(localPosition, 0.25f).SetEase(Ease.OutCubic);
			_lookingRight = false;
		}

		public void LookRight() {
			var localPosition = ImprovemntContainer.localPosition;
			localPosition.x = -HorizontalOffset;
			ImprovemntContainer.DORotate(new Vector3(0f, 0f, 0f), 0.25f).SetEase(Ease.OutCubic);
			ImprovemntContainer.DOLocalMove(localPosition, 0.25f).SetEase(Ease.OutCubic);
			_lookingRight = true;
		}

		/// <summary>
		/// Takes the model out of the room grid while dragging and starts with valid feedback,
		/// because the fixture still sits on its own cell.
		/// </summary>
		public void Select() {
			MakeMovable();
			IsSelected = true;
			_roomView.Model.RemoveImprovement(Model);
			for(int i = 0, length = _selectables.Length; i < length; i++) {
				_selectables[i].Select();
			}
			UpdatePositionValidationVisualFeedback(true);
		}

		/// <summary>
		/// On a valid drop the grid cell is read back from the world position. The original cell is
		/// cleared before placing the fixture again, and the new cell becomes the original. On an
		/// invalid drop it snaps back to where it started, and back into its cell of the room.
		/// </summary>
		public void Deselect() {
			if(IsPositionValid) {
                _snappedDrag.enabled = false;
				var gridPosition = _snappedDrag.MouseToGrid.ConvertToGridPosition(transform.position);
				Model.X = (int)gridPosition.x;
				Model.Y = (int)gridPosition.y;
				_roomView.Model.RemoveImprovement((int)_originalGridPosition.x, (int)_originalGridPosition.y);
				_roomView.Model.PlaceImprovement(Model);
				SetPivotPosition(gridPosition);
				_originalGridPosition = gridPosition;
			} else {
				SetPivotPosition(_originalGridPosition);
				_roomView.Model.PlaceImprovement(Model);
			}
			// Renderers are reset to normalMaterial on both valid and invalid drops.
			for(int i = 0, length = _renderers.Length; i < length; i++) {
                _renderers[i].sharedMaterial = normalMaterial;
			}
			for(int i = 0, length = _selectables.Length; i < length; i++) {
				_selectables[i].Deselect();
			}
			MakeStatic();
			IsSelected = false;
		}
		#endregion Selection

		/// <summary>
		/// Copies the health component's remaining life into the model after each hit.
		/// </summary>
		public virtual void OnReceiveDamage(Transform source) {
            Model.HealthPoints = Health.CurrentLife;
		}

		/// <summary>
		/// Turns sight off and hides the whole object before cleaning health, ending statuses and
		/// telling the AI it died.
		/// </summary>
		public virtual void OnDeath() {
			if(SightLogic != null) {
				SightLogic.ToggleLooking (false);
			}
			gameObject.SetActive(false);
			coreCollider.enabled = false;
			Health.Clean();
			StatusEffect.CancelAllStatus();
			AiController.OnDeath();
		}

        /// <summary>
        /// Returns true only when an attack was actually started. It returns false if the fixture
        /// is dead, is already attacking, or sees no enemy. The first of the nearest targets is
        /// cast to IUpdatableView so its GameObject's AIEntityController can be handed to the AI.
        /// </summary>
        public bool SightOnAttack() {
            if(!Health.IsAlive())
                return false;

            if(AiController.IsAttacking)
                return false;

			List<ITargeteable> enemyTargets = SightLogic.GetNearestEnemies(1, Model.Faction);

			if (enemyTargets.Count < 1)
				return false;

			var otherView = enemyTargets[0] as IUpdatableView;
			var otherAIController = otherView.GameObject.GetComponent<AIEntityController>();

			AiController.StartAttack(otherAIController);

            Debug.Log(gameObject.name + ": Start Attacking bhvr, target -> " + otherView.GameObject.name);

			return true;
		}

        /// <summary>
        /// The shot is handed to the AI only when "Shoot" plays and "Reload" is queued after it;
        /// otherwise the attack is only logged as an error.
        /// </summary>
        public virtual void StartAttack(Transform t) {

            if(!Health.IsAlive())
                return;

			bool attackCycleStarted = animationController.Play("Shoot");
			
			if (attackCycleStarted && animationController.PlayQueued("Reload")) {
				AiController.AttackTarget(null);
			}
			else {
				Debug.LogError("Animation attack cycle not queued for this improvement!" + name);
			}
        }

        /// <summary>
        /// Cycling fixtures look for a new target at once and fall back to "Idle" if none is found.
        /// One-shot fixtures stop looking and turn off the core collider, so they stay quiet until
        /// sight is turned on again.
        /// </summary>
        public virtual void ResumeAfterAttack() {

            if(!Health.IsAlive())
                return;

            if(attackAsCycle) {
                if(SightOnAttack())
					return;
                animationController.Play("Idle");
            } else {
				SightLogic.ToggleLooking(false);
				coreCollider.enabled = false;
            }
        }

		/// <summary>
		/// Every status goes to Health; a stun also stops looking and attacking, and
		/// OnStatusRemoved undoes both when the stun ends.
		/// </summary>
		public void OnStatusGiven(StatusEffectLogic.EState state) {
			Debug.Log(name + ": OnStatusGiven -> " + state);
			Health.ApplyStatusEffect(state);
			switch(state) {
				case StatusEffectLogic.EState.STUNNED:
					SightLogic.ToggleLooking(false);
					AiController.ToggleAttack(false);
					break;
			}
		}

		public void OnStatusRemoved(StatusEffectLogic.EState state) {
			Debug.Log(name + ": OnStatusRemoved -> " + state);
			Health.RemoveStatusEffect(state);
			switch(state) {
				case StatusEffectLogic.EState.STUNNED:
					SightLogic.ToggleLooking(true);
					AiController.ToggleAttack(true);
					break;
			}
		}

		/// <summary>
		/// Flips both the facing and Model.Orientation; a model with orientation None is not
		/// turned.
		/// </summary>
		void OnRotateButtonClick()
		{
			switch (Model.Orientation)
			{
				case RoomImprovement.EOrientation.Left:
					LookRight();
					Model.Orientation = RoomImprovement.EOrientation.Right;
					break;
				case RoomImprovement.EOrientation.Right:
					LookLeft();
					Model.Orientation = RoomImprovement.EOrientation.Left;
					break;
			}
		}

		/// <summary>
		/// While the rotate button is shown, a left click casts a 2D ray from the main camera
		/// against the "RotateImprovement" layer, and any hit on that layer counts as a button
		/// press.
		/// </summary>
		private void Update()
		{
			if (RotateButton.activeInHierarchy && Input.GetMouseButtonDown(0)) {
				var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				var hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("RotateImprovement"));
				if (hit.collider != null) {
					OnRotateButtonClick();
				}
			}
		}

		/// <summary>
		/// Picks the muzzle effect by the concrete subclass; other subclasses show no effect. The
		/// effect takes the source's position and rotation.
		/// </summary>
		public void Shoot(Transform source) {
			OneShotFx fx = null;
			if(this is GrenadeLauncherImprovementView) {
				fx = _fxSystem.Play("FX_GrenadeLauncherShoot", source.position);
			}
			else if(this is MachinegunImprovementView) {
				fx = _fxSystem.Play("FX_AutomaticMachineGunShoot", source.position);
			}
			else if(this is CannonImprovementView) {
				fx = _fxSystem.Play("FX_CanonMachineShoot", source.position);
			}
			if(fx == null) {
				return;
			}
			fx.transform.rotation = source.rotation;
		}
	}
}
