/*
 * Builds one skill cast as a list of deferred steps and runs them in order from a single
 * coroutine. Each chained call registers its step through Add, which also takes the first non-null
 * view as the coroutine runner and caches the owner's CharacterView when a step is given it.
 * Perform starts Run on that runner, or drives Run to the end at once through Step when no
 * enabled, active runner exists. IsRunning and IsCompleted track one pass, and Perform ignores
 * calls while a pass is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Model.Skills.Actions
{
    /// <summary>
    /// The steps of one skill cast, added in order by chained calls and run one after another by
    /// Perform on the owner's view (each step may last frames, like a dash or a wait).
    /// </summary>
    public class SkillActionsSequence
    {
        /// <summary>
        /// World units per second; each frame of a dash moves DashSpeed * Time.deltaTime.
        /// </summary>
        public float DashSpeed = 20f;
        /// <summary>
        /// Seconds between the shots of MultiAttack.
        /// </summary>
        public float MultiAttackInterval = 0.2f;

        private readonly Character _owner;
        /// <summary>
        /// Steps are stored as factories, so each routine is created only when Run reaches it, not
        /// when it is added.
        /// </summary>
        private readonly List<Func<IEnumerator>> _actions = new List<Func<IEnumerator>>();
        private CharacterView _ownerView;
        private MonoBehaviour _runner;

        public SkillActionsSequence(Character owner)
        {
            _owner = owner;
        }

        public bool IsSequenceValid { get { return _actions.Count > 0; } }
        public bool IsRunning { get; private set; }
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// The owner's view: the one a step was given, or else the shown CharacterView of the owner.
        /// </summary>
        private CharacterView OwnerView
        {
            get
            {
                if (_ownerView == null && _owner != null)
                {
                    // This scene search runs only while no view is cached; the first view whose
                    // Model is the owner is kept for later steps.
                    foreach (CharacterView view in UnityEngine.Object.FindObjectsOfType<CharacterView>())
                    {
                        if (view.Model == _owner)
                        {
                            _ownerView = view;
                            break;
                        }
                    }
                }
                return _ownerView;
            }
        }

        public void Perform()
        {
            if (IsRunning)
                return;

            IsCompleted = false;
            IsRunning = true;
            // The runner is the view given to the first step that took one, or else the owner's
            // view.
            MonoBehaviour runner = _runner != null ? _runner : OwnerView;
            // StartCoroutine needs an enabled component on an active object, so any other runner
            // falls through to the synchronous path.
            if (runner != null && runner.enabled && runner.gameObject.activeInHierarchy)
            {
                runner.StartCoroutine(Run());
            }
            else
            {
                // Nothing can run frames: the steps go through at once, waits included.
                IEnumerator run = Run();
                while (Step(run)) { }
            }
        }

        /// <summary>
        /// Advances the routine by one yield. When the yielded value is itself an IEnumerator, such
        /// as a step's routine yielded by Run, it is drained first, depth first. Other yields, such
        /// as null or WaitForSeconds, are passed over without waiting.
        /// </summary>
        private static bool Step(IEnumerator routine)
        {
            if (!routine.MoveNext())
                return false;
            IEnumerator nested = routine.Current as IEnumerator;
            if (nested != null)
                while (Step(nested)) { }
            return true;
        }

        private IEnumerator Run()
        {
            for (int i = 0; i < _actions.Count; i++)
            {
                // Yielding the step's routine makes Unity run it as a nested coroutine and resume
                // only when it ends, so steps never overlap.
                yield return _actions[i]();
            }
            // Reached only after every step has finished.
            IsRunning = false;
            IsCompleted = true;
        }

        private SkillActionsSequence Add(MonoBehaviour view, Func<IEnumerator> action)
        {
            // The first non-null view wins the runner role; later views only register their steps.
            if (_runner == null && view != null)
                _runner = view;
            CharacterView characterView = view as CharacterView;
            // Cached only when the view shows the owner, which spares OwnerView its scene search.
            if (_ownerView == null && characterView != null && characterView.Model == _owner)
                _ownerView = characterView;
            _actions.Add(action);
            return this;
        }

        private SkillActionsSequence Add(MonoBehaviour view, System.Action action)
        {
            // Wraps a one-shot action as a routine that ends in the frame it starts.
            return Add(view, () => Once(action));
        }

        private static IEnumerator Once(System.Action action)
        {
            action();
            yield break;
        }

        public SkillActionsSequence ToggleMovement(CharacterView view, bool toggle)
        {
            return Add(view, () => view.MovementController.ToggleMovementLogic(toggle, toggle));
        }

        /// <summary>
        /// Rushes the owner straight at the target until it is within range of it.
        /// </summary>
        public SkillActionsSequence Dash(ITargeteable target, CharacterView owner, float range)
        {
            return Add(owner, () => DashRoutine(target, owner, range));
        }

        private IEnumerator DashRoutine(ITargeteable target, CharacterView owner, float range)
        {
            // The dash stops when the target has no health, either side dies, or the owner is
            // within range. Example: at distance 10 with range 2, DashSpeed 20 and 60 fps, each
            // frame moves about 0.33 units, so the dash takes about 24 frames.
            while (target.Health != null && target.Health.IsAlive() && owner.Health.IsAlive()
                && Vector3.Distance(owner.transform.position, target.Position) > range)
            {
                // MoveTowards stops at the target's position and never passes it.
                owner.transform.position = Vector3.MoveTowards(owner.transform.position, target.Position, DashSpeed * Time.deltaTime);
                yield return null;
            }
        }

        public SkillActionsSequence SetAsExecuted(Action<bool> onExecutionSuccess)
        {
            // The null view means this step never chooses the runner; the callback always receives
            // true.
            return Add(null, () =>
            {
                if (onExecutionSuccess != null)
                    onExecutionSuccess(true);
            });
        }

        /// <summary>
        /// One shot of the owner at the target.
        /// </summary>
        public SkillActionsSequence Attack(ITargeteable target)
        {
            return Add(null, () =>
            {
                // The view is looked up when the step runs, not when it is added; a target that is
                // dead or has no AI controller makes the step do nothing.
                CharacterView view = OwnerView;
                if (view != null && target.AiController != null && target.Health != null && target.Health.IsAlive())
                    view.AiController.AttackTarget(target.AiController);
            });
        }

        /// <summary>
        /// For duration seconds the owner's shots give the status, which lasts statusDuration
        /// seconds on each target hit.
        /// </summary>
        public SkillActionsSequence AttackInterval(CharacterView view, float duration, StatusEffectLogic.EState status, int statusDuration)
        {
            return Add(view, () => AttackIntervalRoutine(view, duration, status, statusDuration));
        }

        private IEnumerator AttackIntervalRoutine(CharacterView view, float duration, StatusEffectLogic.EState status, int statusDuration)
        {
            // The status rides on the owner's shots; the wait then holds later steps until the
            // interval is over.
            view.AiController.SetOffensiveStatus(status, duration, statusDuration);
            yield return new WaitForSeconds(duration);
        }

        public SkillActionsSequence ApplyStatus(ITargeteable target, StatusEffectLogic.EState status, float seconds)
        {
            // The cast yields null for a target that is not a MonoBehaviour, and then the runner
            // is left unchanged.
            return Add(target as MonoBehaviour, () =>
            {
                if (target.StatusEffect != null)
                    target.StatusEffect.Apply(status, seconds);
            });
        }

        /// <summary>
        /// Lifts the fog of war from the room, so what it holds can be seen.
        /// </summary>
        public SkillActionsSequence ScoutRoom(RoomView roomView)
        {
            return Add(roomView, () =>
            {
                if (roomView.IsFogOfWarEnabled)
                    roomView.DisableFogOfWar();
            });
        }

        public SkillActionsSequence UiMessage(string notificationName, float seconds, string title, string message)
        {
            return Add(null, () => DoozyUI.UIManager.ShowNotification(notificationName, seconds, false, title, message));
        }

        /// <summary>
        /// Count shots from the owner, cycling over the targets still alive, nearest first as given.
        /// </summary>
        public SkillActionsSequence MultiAttack(List<ITargeteable> targets, int count, CharacterView view)
        {
            return Add(view, () => MultiAttackRoutine(targets, count, view));
        }

        private IEnumerator MultiAttackRoutine(List<ITargeteable> targets, int count, CharacterView view)
        {
            for (int shot = 0; shot < count; shot++)
            {
                // Recomputed before every shot, so targets killed by earlier shots drop out.
                // Example: with 3 targets alive and count 5, shots go to indices 0, 1, 2, 0, 1; if
                // one dies after shot 0, shot 1 goes to alive[1 % 2].
                List<ITargeteable> alive = targets.FindAll(t => t.Health != null && t.Health.IsAlive() && t.AiController != null);
                // Once no target is left alive, the remaining shots are dropped.
                if (alive.Count == 0)
                    yield break;
                view.AiController.AttackTarget(alive[shot % alive.Count].AiController);
                yield return new WaitForSeconds(MultiAttackInterval);
            }
        }

        public SkillActionsSequence Wait(float seconds)
        {
            return Add(null, () => WaitRoutine(seconds));
        }

        private static IEnumerator WaitRoutine(float seconds)
        {
            yield return new WaitForSeconds(seconds);
        }

        /// <summary>
        /// Sends the owner to the grid cell through its squad.
        /// </summary>
        public SkillActionsSequence MoveTo(int gridX, int gridY)
        {
            return Add(null, () =>
            {
                // As in Attack, the owner's view is found when the step runs; without one the move
                // is skipped.
                CharacterView view = OwnerView;
                if (view != null)
                    view.SquadController.MoveCharacterToPositionInGrid(view, gridX, gridY);
            });
        }
    }
}
