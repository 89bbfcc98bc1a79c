/*
 * Holds the per-player state of one quest as public fields. The completed and claimed flags are
 * backed by UniRx ReactiveProperty so other code can observe changes. InitSubscriptions connects
 * completion to the global message bus. The Subscribe methods return handles the caller disposes
 * to stop listening.
 */
using Newtonsoft.Json;
using UniRx;
using Zaltanix.Messaging;
using System;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
    public class QuestDynamicModel
    {
        #region fields

        public string id;

        public string template_id;

        public int start_time;

        public float[] progress;

        public string[] visual_progress;

        public int[] goal_start_amount;

        public bool[] goal_completed;

        /// <summary>
        /// Stops a second InitSubscriptions call from adding another bus notifier, which would send
        /// each completion event twice.
        /// </summary>
        protected bool alreadySubscribed = false;

        #endregion

        #region Public Rx Properties

        private readonly ReactiveProperty<bool> _rxIsCompleted = new ReactiveProperty<bool>();
        public bool is_completed
        {
            get { return _rxIsCompleted.Value; }
            set { _rxIsCompleted.Value = value; }
        }

        private readonly ReactiveProperty<bool> _rxIsClaimed = new ReactiveProperty<bool>();
        public bool is_claimed
        {
            get { return _rxIsClaimed.Value; }
            set { _rxIsClaimed.Value = value; }
        }

        #endregion

        public void InitSubscriptions(Zaltanix.Kernel.IMessageBusGlobalSubscriber _messageBus)
        {
            if (!alreadySubscribed)
            {
                alreadySubscribed = true;
                // ReactiveProperty pushes its current value on subscribe, so if is_completed is
                // already true the event is sent at once; the id is read when the event fires.
                _rxIsCompleted.Subscribe(newValue => { if (newValue) _messageBus.Notify<Core.Game.Base.Model.Quests.Events.EventQuestCompleted>(new Core.Game.Base.Model.Quests.Events.EventQuestCompleted(id)); });
            }
        }

        /// <summary>
        /// The callback also receives the current value right away; dispose the returned handle to
        /// unsubscribe.
        /// </summary>
        public IDisposable SubscribeToCompletion(Action<bool> onCompletion)
        {
            return _rxIsCompleted.Subscribe(onCompletion);
        }

        public IDisposable SubscribeToClaimed(Action<bool> onClaimed)
        {
            return _rxIsClaimed.Subscribe(onClaimed);
        }
    }
}
