/*
 * Joins a quest group's template, which holds the date window, activation rule, active-quest count
 * and manager id, with its saved data. Template values are exposed read-only. Id and StartedTime
 * come from the data. StartTime is the template's start_date, whereas StartedTime is the saved
 * start_time. The Quests dictionary is created empty and is filled by other code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Zaltanix.Core.Game.Utils.Log;
using Zaltanix.Frameworks.MVC;
using Zenject;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
	public class QuestGroup : IModel {

        #region Initializers

        public QuestGroup( QuestGroupStaticModel template, QuestGroupDynamicModel data ) {
            this.Template = template;
            this.Data = data;
			// data.quests must be non-null; its length only sets the initial capacity, so the
			// dictionary holds no quests after construction.
			this.Quests = new Dictionary<string, Quest>(data.quests.Length);
        }

        #endregion

        #region Public Properties

		public string Id
		{
            get { return Data.id; }
            set { Data.id = value; }
		}

        public QuestGroupStaticModel Template { get; private set; }
        public QuestGroupDynamicModel Data { get; private set; }

        public int StartTime
        {
            get { return Template.start_date; }
        }

        public int EndTime
        {
            get { return Template.end_date; }
        }

        public bool ActiveOnRegister
        {
            get { return Template.active_on_register; }
        }

        public int ActiveQuests
        {
            get { return Template.active_quests; }
        }

        public string ManagerId
        {
            get { return Template.manager; }
        }

        public int StartedTime
        {
            get { return Data.start_time; }
        }

        public IDictionary<string, Quest> Quests { get; private set; }

        #endregion

        #region Factory

        /// <summary>
        /// Lets Zenject build a QuestGroup from a template and a data object.
        /// </summary>
        public class Factory : Zenject.Factory<QuestGroupStaticModel, QuestGroupDynamicModel, QuestGroup>
        {
        }

        #endregion

    }
}
