/*
 * Moves a character along a list of points with a CharacterController and turns its Rigidbody to
 * face where it goes. MoveThrough or MoveTo stores the path and switches to Moving. FixedUpdate
 * then walks the path one index at a time. It eases speed in with the warmup curve on the first
 * point and out with the cooldown curve on the last, and it uses climbSpeed whenever the height
 * gap exceeds climbThreshold. Attack switches to facing a target without moving. Stop and OnDeath
 * clear the path and return to Idle, while Follow only records a target. Initialize should run
 * first, since FixedUpdate reads the CharacterView set there once a path runs out.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Characters;
using zaltanix.core.model.character;
using Zaltanix.Zombies.Views.Characters;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
	public class AdvancedLocomotion : MonoBehaviour
	{
		public AdvancedLocomotion.EState State { get; private set; }

		public float CurrentSpeed { get; private set; }

		/// <summary>
		/// This method re-enables the controller, which OnDeath disables. It clears the patrol and
		/// rotation flags and stores the view that FixedUpdate uses after a path ends.
		/// </summary>
		public void Initialize(CharacterView charView)
		{
			this._characterDefaultSkinWidth = this.character.skinWidth;
			this.character.enabled = true;
			this.IsPatrolling = false;
			this._avoidZAxisRotation = false;
			this._charView = charView;
			this._currentIndex = 0;
		}

		private void FixedUpdate()
		{
			// Work happens only while the controller is enabled, the object is active and the
			// state is not Idle.
			if (!this.character.enabled || !base.gameObject.activeInHierarchy || this.State == AdvancedLocomotion.EState.Idle)
			{
				return;
			}
			if (this.State == AdvancedLocomotion.EState.Attack)
			{
				// A dead target is no longer turned toward. A target without a HealthLogic is
				// still faced.
				if (this._currentTargetHealth != null && !this._currentTargetHealth.IsAlive())
				{
					return;
				}
				this.RotateTowards(this._currentTarget.position);
				return;
			}
			else
			{
				if (this._currentIndex == -1)
				{
					return;
				}
				if (this.State == AdvancedLocomotion.EState.Moving && this._currentIndex < this._path.Length)
				{
					this.MoveTowards(this._currentIndex);
					this.RotateTowards(this._currentIndex);
					// Arrival is a 3D distance test, height included, with radius arrivalDistance
					// around the current point.
					if (Vector3.Distance(base.transform.position, this._path[this._currentIndex]) < this.arrivalDistance)
					{
						this._currentIndex++;
						// Reaching the last point flattens rotation for the final leg. For
						// example, with 3 points, arriving at point 1 moves the index to 2 and
						// sets the flag.
						if (this._currentIndex == this._path.Length - 1)
						{
							this._avoidZAxisRotation = true;
						}
						this._startAltitude = base.transform.position.y;
						this._fromPoint = base.transform.position;
						// Past the last point the index equals the path length, so the next tick
						// takes the finished-path branch below.
						if (this._currentIndex < this._path.Length)
						{
							this._targetAltitude = this._path[this._currentIndex].y;
							return;
						}
					}
				}
				else if (this.State == AdvancedLocomotion.EState.Moving)
				{
					// Once the path is finished, a non-worker whose AI is attacking and
					// pre-attacking keeps closing in on the AI target by starting a new one-point
					// path each tick. Any other character stops.
					if (this._charView.Model.Role != CharacterStaticModel.ERole.Worker && this._charView.AiController.IsAttacking && this._charView.AiController.IsPreAttacking())
					{
						this.MoveTo(this._charView.AiController.TargeteableEntity.Value.transform.position);
						this.RotateTowards(this._charView.AiController.TargeteableEntity.Value.transform.position);
						return;
					}
					this.Stop();
				}
				return;
			}
		}

		public void MoveTo(Vector3 point)
		{
			// A single point is both first and last, so it gets warmup and then cooldown.
			this.MoveThrough(new Vector3[]
			{
				point
			});
		}

		public void Teleport(Vector3 point)
		{
			base.transform.position = point;
		}

		public void MoveThrough(Vector3[] points)
		{
			// An empty array leaves nothing to walk toward, so the method logs and stops.
			if (points.Length == 0)
			{
				Debug.LogError("Invalid movement array!");
				this.Stop();
				return;
			}
			this._path = points;
			this._currentIndex = 0;
			this.CurrentSpeed = this.movementSpeed;
			Vector3 firstPoint = points[0];
			Vector3 lastPoint = points[points.Length - 1];
			// The start point, start time and warmup point are set only when starting from Idle,
			// so replacing the path mid-move does not restart the speed ramp. For example, going
			// from (0,0,0) toward (4,0,3) with warmupDistance 1 puts the warmup point at
			// (0.8,0,0.6).
			if (this.State == AdvancedLocomotion.EState.Idle)
			{
				this._startPoint = base.transform.position;
				this._startAltitude = this._startPoint.y;
				this._movementStartTime = Time.time;
				this._warmupPoint = this._startPoint + (firstPoint - this._startPoint).normalized * this.warmupDistance;
				this._isPreRunFinished = false;
			}
			this._fromPoint = this._startPoint;
			this._targetPoint = lastPoint;
			this._targetAltitude = points[0].y;
			// The Move trigger fires only on entering Moving, not when the path is replaced while
			// already moving.
			if (this.State != AdvancedLocomotion.EState.Moving)
			{
				this.State = AdvancedLocomotion.EState.Moving;
				this.animator.SetTrigger("Move");
			}
			if (this._currentTarget != null)
			{
				this._avoidZAxisRotation = false;
			}
		}

		public void Stop()
		{
			this.State = AdvancedLocomotion.EState.Idle;
			this._phase = AdvancedLocomotion.EPhase.None;
			this.animator.SetTrigger("Stop");
			this.animator.SetFloat("Speed", 0f);
			// Move is called only while the controller is enabled, because OnDeath turns the
			// controller off.
			if (this.character.enabled)
			{
				this.character.Move(Vector3.zero);
			}
			this._path = new Vector3[0];
			this._currentIndex = 0;
			this.CurrentSpeed = 0f;
			this._currentTarget = null;
			this._currentTargetHealth = null;
			this._avoidZAxisRotation = false;
		}

		/// <summary>
		/// This changes no state and moves nothing. Only the target, its health and the flattened
		/// rotation are set.
		/// </summary>
		public void Follow(Transform t)
		{
			this._currentTarget = t;
			this._currentTargetHealth = t.GetComponent<HealthLogic>();
			this._avoidZAxisRotation = true;
		}

		/// <summary>
		/// The path and index are left as they are, but FixedUpdate's Attack branch never reads
		/// them.
		/// </summary>
		public void Attack(Transform t)
		{
			this.State = AdvancedLocomotion.EState.Attack;
			this._phase = AdvancedLocomotion.EPhase.None;
			this.animator.SetBool("AttackToggle", true);
			this.animator.SetFloat("Speed", 0f);
			this.character.Move(Vector3.zero);
			this.CurrentSpeed = 0f;
			this._avoidZAxisRotation = true;
			this._currentTarget = t;
			this._currentTargetHealth = t.GetComponent<HealthLogic>();
		}

		/// <summary>
		/// This works like Stop but fires no Stop trigger. Disabling the controller makes
		/// FixedUpdate return early until Initialize enables it again.
		/// </summary>
		public void OnDeath()
		{
			this.State = AdvancedLocomotion.EState.Idle;
			this._phase = AdvancedLocomotion.EPhase.None;
			this.animator.SetFloat("Speed", 0f);
			this.character.Move(Vector3.zero);
			this._path = new Vector3[0];
			this._currentIndex = 0;
			this.CurrentSpeed = 0f;
			this.character.enabled = false;
			this._currentTarget = null;
			this._currentTargetHealth = null;
		}

		protected void MoveWithWarmupTowards(Vector3 position)
		{
			float distanceToWarmupPoint = (this._warmupPoint - base.transform.position).magnitude;
			// Alpha rises from 0 at the start point toward 1 at the warmup point. For example,
			// with warmupDistance 1 and 0.25 left, alpha is 0.75. When farther away than
			// warmupDistance, alpha goes negative and is passed to the curve as is.
			float alpha = 1f - distanceToWarmupPoint / this.warmupDistance;
			float heightDifference = Mathf.Abs(position.y - base.transform.position.y);
			if (heightDifference > this.climbThreshold)
			{
				this.MoveTowards(base.transform.position, position, alpha, this.climbSpeed, this.warmupSpeedCurve);
				this._phase = AdvancedLocomotion.EPhase.Climbing;
			}
			else
			{
				this.MoveTowards(base.transform.position, position, alpha, this.CurrentSpeed, this.warmupSpeedCurve);
				this._phase = AdvancedLocomotion.EPhase.PreRun;
			}
			// Once pre-run is finished, point 0 uses plain or cooldown movement from then on.
			if (distanceToWarmupPoint < this.arrivalDistance)
			{
				this._isPreRunFinished = true;
			}
		}

		protected void MoveWithCooldownTowards(Vector3 position)
		{
			float remainingDistance = (position - base.transform.position).magnitude;
			// For example, 2 units left with cooldownDistance 4 gives alpha 0.5, and more than
			// cooldownDistance left gives a negative value.
			float alpha = 1f - remainingDistance / this.cooldownDistance;
			float heightDifference = Mathf.Abs(position.y - base.transform.position.y);
			if (heightDifference > this.climbThreshold)
			{
				this.MoveTowards(base.transform.position, position, alpha, this.climbSpeed, this.cooldownSpeedCurve);
				this._phase = AdvancedLocomotion.EPhase.Climbing;
				return;
			}
			this.MoveTowards(base.transform.position, position, alpha, this.CurrentSpeed, this.cooldownSpeedCurve);
			this._phase = AdvancedLocomotion.EPhase.PostRun;
		}

		protected void MoveTowards(Vector3 position)
		{
			float heightDifference = Mathf.Abs(position.y - base.transform.position.y);
			if (heightDifference > this.climbThreshold)
			{
				this.MoveTowards(base.transform.position, position, this.climbSpeed);
				this._phase = AdvancedLocomotion.EPhase.Climbing;
				return;
			}
			this.MoveTowards(base.transform.position, position, this.CurrentSpeed);
			this._phase = AdvancedLocomotion.EPhase.Run;
		}

		protected void MoveTowards(int pointIndex)
		{
			// Warmup takes priority, so a one-point path is warmed up until pre-run finishes and
			// only then eased out by the cooldown curve.
			bool isWarmingUp = pointIndex == 0 && !this._isPreRunFinished;
			bool isLastPoint = pointIndex == Mathf.Max(0, this._path.Length - 1);
			if (isWarmingUp)
			{
				this.MoveWithWarmupTowards(this._path[pointIndex]);
				return;
			}
			if (isLastPoint)
			{
				this.MoveWithCooldownTowards(this._path[pointIndex]);
				return;
			}
			this.MoveTowards(this._path[pointIndex]);
		}

		private void MoveTowards(Vector3 from, Vector3 to, float alpha, float speed, AnimationCurve speedCurve)
		{
			// The curve value scales the base speed.
			this.MoveTowards(from, to, speedCurve.Evaluate(alpha) * speed);
		}

		private void MoveTowards(Vector3 from, Vector3 to, float speed)
		{
			// The step is velocity times deltaTime, which Unity reports as the fixed step inside
			// FixedUpdate. The animator's Speed comes from the controller's resulting velocity,
			// not the requested one.
			Vector3 direction = (to - from).normalized;
			Vector3 velocity = direction * speed;
			this.character.Move(velocity * Time.deltaTime);
			this.animator.SetFloat("Speed", this.character.velocity.magnitude);
		}

		protected void RotateTowards(int pointIndex)
		{
			this.RotateTowards(this._path[pointIndex]);
		}

		protected void RotateTowards(Vector3 position)
		{
			// Rotation is yaw only. Height is dropped, and in flattened or patrol mode Z is
			// dropped too, so the body only faces along the X axis.
			Vector3 direction = position - base.transform.position;
			direction.y = 0f;
			if (this._avoidZAxisRotation || this.IsPatrolling)
			{
				direction.z = 0f;
			}
			// A zero direction is skipped because LookRotation needs a nonzero vector.
			if (direction == Vector3.zero)
			{
				return;
			}
			Quaternion targetRotation = Quaternion.LookRotation(direction, Vector3.up);
			// Each tick turns by a fraction of the remaining angle, turnSpeed times deltaTime, so
			// turning slows as the body nears the target.
			targetRotation = Quaternion.Slerp(this.body.rotation, targetRotation, this.turnSpeed * Time.deltaTime);
			this.body.MoveRotation(targetRotation);
		}

		/// <summary>
		/// The method returns a new list from the current index to the end. The list is empty when
		/// there is no path or the path is finished.
		/// </summary>
		public List<Vector3> GetCurrentPathLeft()
		{
			List<Vector3> pathLeft = new List<Vector3>();
			if (this._path != null && this._path.Length > 0 && this._currentIndex < this._path.Length)
			{
				for (int i = this._currentIndex; i < this._path.Length; i++)
				{
					pathLeft.Add(this._path[i]);
				}
			}
			return pathLeft;
		}

		[Header("References")]
		public CharacterController character;

		public Animator animator;

		public Rigidbody body;

		private float _characterDefaultSkinWidth;

		[Header("Parameters")]
		public float arrivalDistance;

		public float turnSpeed;

		[Header("Movement")]
		[Range(0f, 10f)]
		public float movementSpeed;

		[Range(0f, 10f)]
		public float climbSpeed;

		[Range(0f, 1f)]
		public float climbThreshold;

		[Header("Movement - Warmup")]
		[Range(0.1f, 5f)]
		public float warmupDistance;

		public AnimationCurve warmupSpeedCurve;

		[Header("Movement - Cooldown")]
		[Range(0.1f, 5f)]
		public float cooldownDistance;

		public AnimationCurve cooldownSpeedCurve;

		private Vector3 _startPoint;

		private Vector3 _fromPoint;

		private Vector3 _warmupPoint;

		private Vector3 _targetPoint;

		private Quaternion _previousRotation;

		private float _movementStartTime;

		/// <summary>
		/// This is false from the start of a move until the warmup point is reached, and it gates
		/// the warmup branch in MoveTowards(int).
		/// </summary>
		private bool _isPreRunFinished;

		private AdvancedLocomotion.EPhase _phase;

		private Vector3[] _path;

		/// <summary>
		/// This is the index of the point being walked toward, and it equals the path length once
		/// the path is finished.
		/// </summary>
		private int _currentIndex;

		private float _startAltitude;

		private float _targetAltitude;

		private Transform _currentTarget;

		private HealthLogic _currentTargetHealth;

		/// <summary>
		/// When this is set, RotateTowards also drops the Z component.
		/// </summary>
		private bool _avoidZAxisRotation;

		public bool IsPatrolling;

		private CharacterView _charView;

		public enum EState
		{
			Idle,
			Moving,
			Attack
		}

		public enum EPhase
		{
			None,
			PreRun,
			Run,
			PostRun,
			Climbing
		}

		public delegate void OnMovementEnd();
	}
}
