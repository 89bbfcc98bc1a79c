/*
 * Runs an attack cycle against one target at a time. StartAttackCycle stores the target, enables
 * and sizes the box trigger, and enters pre-attack. Trigger contact with the target's core
 * collider switches the cycle to attacking and fires the start callback. FixedUpdate then repeats
 * the start callback every _timePerAttack seconds while looping is on and the target lives;
 * otherwise FinishAttackCycle resets the state and fires the end callback. Initialize must run
 * first, because it fetches the BoxCollider that the other methods use.
 */
using Zaltanix.Zombies.Controllers.Projectiles;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Utils.Behaviours;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

public class AttackActionLogic : MonoBehaviour
{
    [Inject] private ProjectilesController _projectilesController;

    public HealthLogic HealthLogic { get; private set; }
    public bool IsPreAttacking { get; private set; }
    public bool IsAttacking { get; private set; }
    /// <summary>
    /// True while either phase of the cycle is active.
    /// </summary>
    public bool OnAttackCycle => IsPreAttacking || IsAttacking;

    public bool IsAttackEnabled { get; private set; }

    public Transform ProjectilePivot;

    private float _damage;
    private int _weaponPivotIdx;

    private float _timePerAttack;
    /// <summary>
    /// Seconds elapsed in the current attack. It is reset to 0 on start, on each repeat and on
    /// finish.
    /// </summary>
    private float _dpsWatcher;
    private Animator _animator;

    private Action<Transform> _onStartAttack;
    private Action _onEndAttack;
    private Action<Collider> _onTrigger;

    private bool _enableAttackLoop;

    private BoxCollider _collider;
    private Faction _faction;
    private int _layerMasksToCheck;

    public Zaltanix.Zombies.Model.Skills.Actions.ITargeteable Owner { get; private set; }

    private string _projectileType;

    [HideInInspector]
    public bool IsSkillWaitingForProjectile;

    [HideInInspector]
    public bool IsSkillWaitingForAttackCycle;

    public void Initialize(
        Zaltanix.Zombies.Model.Skills.Actions.ITargeteable owner, float timePerAttack, float damage, string projectileType, int layersToCheck, Faction faction, Action<Transform> onStartAttack, Action onEndAttack, Animator animator = null)
    {
        Owner = owner;
        _damage = damage;
        _projectileType = projectileType;
        _weaponPivotIdx = 0;
        _timePerAttack = timePerAttack;
        _collider = GetComponent<BoxCollider>();
        _onStartAttack = onStartAttack;
        _onEndAttack = onEndAttack;
        _dpsWatcher = 0;
        IsAttacking = false;
        IsPreAttacking = false;
        _collider.enabled = false;
        _faction = faction;
        _layerMasksToCheck = layersToCheck;

        // Animator setup runs in a coroutine, so _animator stays null until the end of this frame.
        // Until then the cycle runs without any animator calls.
        StartCoroutine(InitializeAnimatorRoutine(animator));

        IsAttackEnabled = true;
    }



    private IEnumerator InitializeAnimatorRoutine(Animator animator)
    {
        yield return new WaitForEndOfFrame();

        if (animator != null)
        {

            //recap animation lengths
            float lengthSum = 0;
            RuntimeAnimatorController runtimeController = animator.runtimeAnimatorController;
            // Sums the lengths of clips whose names contain "Pre-attack" or "Attack". The match is
            // case-sensitive.
            for (int i = 0; i < runtimeController.animationClips.Length; i++)
            {
                if (runtimeController.animationClips[i].name.Contains("Pre-attack"))
                {
                    lengthSum += runtimeController.animationClips[i].length;
                }

                if (runtimeController.animationClips[i].name.Contains("Attack"))
                {
                    lengthSum += runtimeController.animationClips[i].length;
                }
            }

            //scale animation lengths
            float animSpeed = lengthSum / _timePerAttack;
            animator.SetFloat("AttackSpeed", animSpeed);
            animator.SetFloat("PreAttackSpeed", animSpeed);

            animator.SetBool("AttackToggle", false);
            animator.SetBool("StunToggle", false);
            animator.SetBool("SkillToggle", false);
            _animator = animator;
        }
    }

    public void SerAnimator(Animator animator)
    {
        StartCoroutine(InitializeAnimatorRoutine(animator));
    }

    /// <summary>
    /// Disabling while enabled ends any cycle silently, without the end callback. Enabling only
    /// sets the flag.
    /// </summary>
    public void ToggleAttackLogic(bool toggle)
    {
        if (IsAttackEnabled && !toggle)
        {
            FinishAttackCycle(false);
        }
        IsAttackEnabled = toggle;
    }

    /// <summary>
    /// With attackRange 2 the depth is 2.5 and the centre is 0.75, so the box spans local z from
    /// -0.5 to 2.0. Calling without onTrigger resets _onTrigger to null, which restores the
    /// built-in pre-attack check.
    /// </summary>
    public void SetAttackCollider(float attackRange, Action<Collider> onTrigger = null)
    {
        _collider.enabled = true;
        Vector3 size = _collider.size;
        size.z = (attackRange + .5f);
        _collider.size = size;

        Vector3 center = _collider.center;
        center.z = (attackRange * 0.5f - 0.25f);
        _collider.center = center;
        _onTrigger = onTrigger;
    }

    public void StartAttackCycle(HealthLogic healthLogic, float attackRange, bool loopCycle = true)
    {
        if (!IsAttackEnabled)
        {
            return;
        }

        // If a target is already set, this call does nothing; a different target only logs a
        // warning. FinishAttackCycle must therefore run before switching targets.
        if (HealthLogic != null)
        {
            if (HealthLogic != healthLogic)
            {
                Debug.LogWarning("Attacking " + healthLogic.gameObject.name + " while another one is a target! " + HealthLogic.gameObject.name);
            }

            return;
        }

        SetAttackCollider(attackRange);

        _enableAttackLoop = loopCycle;

        HealthLogic = healthLogic;
        IsPreAttacking = true;
        IsAttacking = false;
        _dpsWatcher = 0;
    }

    public void AttackStartAction()
    {
    }

    public void AttackTarget(Transform t)
    {
    }

    /// <summary>
    /// Clears every phase flag, the timer and both skill-wait flags, and disables the trigger. With
    /// onEndAttack true it invokes _onEndAttack and logs through transform.parent.parent. That path
    /// needs the callback set and the object to have a grandparent.
    /// </summary>
    public void FinishAttackCycle(bool onEndAttack = true)
    {
        IsPreAttacking = false;
        HealthLogic = null;
        IsAttacking = false;
        _dpsWatcher = 0;
        _collider.enabled = false;
        _weaponPivotIdx = 0;
        IsSkillWaitingForProjectile = false;
        IsSkillWaitingForAttackCycle = false;

        if (_animator != null)
        {
            _animator.SetBool("AttackToggle", false);
        }

        if (onEndAttack)
        {
            _onEndAttack();
            Debug.Log(transform.parent.parent.name + ": Attack finished");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (_onTrigger != null)
        {
            _onTrigger(other);
        }
        else
        {
            OnPreattackCheck(other);
        }
    }

    /// <summary>
    /// Handling Stay as well as Enter lets a target that is already inside the box when the cycle
    /// starts still be detected.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (_onTrigger != null)
        {
            _onTrigger(other);
        }
        else
        {
            OnPreattackCheck(other);
        }
    }

    /// <summary>
    /// Moves from pre-attack to attacking only for a collider that has a CoreColliderLogic whose
    /// BaseViewObject carries a HealthLogic on the current target's transform. If that target is
    /// dead, the cycle ends instead.
    /// </summary>
    private void OnPreattackCheck(Collider other)
    {
        if (!IsAttackEnabled)
        {
            return;
        }

        if (!IsPreAttacking)
        {
            return;
        }

        if (HealthLogic != null)
        {
            var core = other.GetComponent<CoreColliderLogic>();

            if (core == null)
            {
                return;
            }

            var health = core.BaseViewObject.GetComponent<HealthLogic>();

            if (health == null || health.transform != HealthLogic.transform)
            {
                return;
            }

            if (IsPreAttacking)
            {
                if (!HealthLogic.IsAlive())
                {
                    FinishAttackCycle();
                    return;
                }

                IsPreAttacking = false;
                IsAttacking = true;
                _onStartAttack(HealthLogic.transform);
            }
        }
    }

    /// <summary>
    /// Timing uses fixed steps. For example, a fixedDeltaTime of 0.02 and _timePerAttack of 0.5
    /// repeat the attack every 25 steps.
    /// </summary>
    private void FixedUpdate()
    {
        if (!IsAttackEnabled)
        {
            return;
        }

        if (HealthLogic != null)
        {
            // Target death is also polled here, because pre-attack may never get a trigger
            // contact.
            if (IsPreAttacking)
            {
                if (!HealthLogic.IsAlive())
                {
                    FinishAttackCycle();
                    return;
                }
            }


            if (IsAttacking)
            {
                _dpsWatcher += Time.fixedDeltaTime;
                if (_dpsWatcher >= _timePerAttack)
                {
                    // A skill waiting for an attack cycle is released when the timer elapses,
                    // whether the loop continues or ends.
                    if (IsSkillWaitingForAttackCycle)
                    {
                        IsSkillWaitingForAttackCycle = false;
                    }

                    //dps duration finished
                    if (HealthLogic.IsAlive() && _enableAttackLoop)
                    {
                        _onStartAttack(HealthLogic.transform);
                        _dpsWatcher = 0;

                        if (_animator != null)
                        {
                            _animator.SetTrigger("Attack");
                        }
                    }
                    else
                    {
                        FinishAttackCycle();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops the target and the animator without firing the end callback. The collider, timer and
    /// pre-attack flag are left as they are.
    /// </summary>
    public void Clean()
    {
        IsAttacking = false;
        HealthLogic = null;
        _animator = null;
    }
}
