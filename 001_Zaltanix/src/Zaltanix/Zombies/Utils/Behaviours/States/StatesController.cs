using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours.States
{
    /// <summary>
    /// Runs one of its states at a time. The ids are updated before the old state exits, so an
    /// exiting state can tell which state comes next (BuildingState does).
    /// </summary>
    public class StatesController : MonoBehaviour
    {
        public List<State> states = new List<State>();

        public string CurrentStateId { get; private set; }
        public string PreviousStateId { get; private set; }

        private State _current;

        /// <summary>
        /// An id with no state is only logged and the current state goes on.
        /// </summary>
        public void ChangeState(string id)
        {
            State next = states.Find(state => state.Id == id);
            if (next == null)
            {
                Debug.LogError("StatesController: no state " + id);
                return;
            }

            State previous = _current;
            PreviousStateId = CurrentStateId;
            CurrentStateId = id;
            _current = next;

            if (previous != null)
            {
                previous.Exit();
            }
            next.Enter();
        }
    }
}
