/*
 * Base for a scene's states. Enter subscribes the three tap handlers on the injected message bus
 * and then runs OnEnter; Exit unsubscribes the same handlers and then runs OnExit. Each private
 * handler casts the bus event to the type it subscribed for and passes it to a virtual hook, so a
 * subclass overrides only the hooks it needs. Enter and Exit are meant to be called in pairs, as
 * StatesController does, so the handlers removed match those added.
 */
using Zaltanix.Messaging;
using Zaltanix.Zombies.Utils.Input.Events;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Utils.Behaviours.States
{
    /// <summary>
    /// A state of a scene ("Management", "Building", "Battle"...), entered and left by its
    /// StatesController. Only the current state hears the grid and plane taps.
    /// </summary>
    public abstract class State : MonoBehaviour
    {
        /// <summary>
        /// StatesController.ChangeState looks up a state by comparing this value with the requested
        /// id.
        /// </summary>
        public string Id;

        [Inject] private IMessageBus _stateMessageBus;

        public void Enter()
        {
            _stateMessageBus.Subscribe<ClickOnGridEvent>(HandleClickOnGrid);
            _stateMessageBus.Subscribe<LongClickOnGridEvent>(HandleLongClickOnGrid);
            _stateMessageBus.Subscribe<ClickOnPlaneEvent>(HandleClickOnPlane);
            OnEnter();
        }

        public void Exit()
        {
            _stateMessageBus.UnSubscribe<ClickOnGridEvent>(HandleClickOnGrid);
            _stateMessageBus.UnSubscribe<LongClickOnGridEvent>(HandleLongClickOnGrid);
            _stateMessageBus.UnSubscribe<ClickOnPlaneEvent>(HandleClickOnPlane);
            OnExit();
        }

        /// <summary>
        /// The cast holds because Enter subscribes this handler only for ClickOnGridEvent.
        /// </summary>
        private void HandleClickOnGrid(IMessageBusEvent e)
        {
            OnClickOnGrid((ClickOnGridEvent)e);
        }

        private void HandleLongClickOnGrid(IMessageBusEvent e)
        {
            OnLongClickOnGrid((LongClickOnGridEvent)e);
        }

        private void HandleClickOnPlane(IMessageBusEvent e)
        {
            OnClickOnPlane((ClickOnPlaneEvent)e);
        }

        /// <summary>
        /// Runs after the subscriptions, so taps already reach this state while it sets itself up.
        /// </summary>
        protected virtual void OnEnter()
        {
        }

        protected virtual void OnExit()
        {
        }

        protected virtual void OnClickOnGrid(ClickOnGridEvent e)
        {
        }

        protected virtual void OnLongClickOnGrid(LongClickOnGridEvent e)
        {
        }

        protected virtual void OnClickOnPlane(ClickOnPlaneEvent e)
        {
        }
    }
}
