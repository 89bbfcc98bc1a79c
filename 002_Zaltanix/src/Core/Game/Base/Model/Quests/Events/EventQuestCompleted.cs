/*
 * Message-bus event carrying the id of a completed quest; QuestDynamicModel publishes it when its
 * completion flag turns true, and the id can't change after construction.
 */
using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Base.Model.Quests.Events
{
    public class EventQuestCompleted : IMessageBusEvent
    {
        private string _idQuestCompleted;

        #region Constructors
        public EventQuestCompleted(string questCompletedId)
        {
            this._idQuestCompleted = questCompletedId;
        }
        #endregion

        public string IdQuestCompleted
        {
            get { return _idQuestCompleted; }
        }
    }
}
