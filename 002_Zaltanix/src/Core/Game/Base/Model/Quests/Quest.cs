/*
 * Joins a quest's template, its static definition, with its per-player data into one model. Most
 * reads come from the template, while Id, StartTime, IsCompleted and IsClaimed read and write
 * straight through to the data object. Setting IsCompleted therefore changes the data's reactive
 * flag and can trigger its bus notification. The constructor prepares goal checks and goal
 * contexts once, so the indexed getters only do a bounds check. Each getter returns a default such
 * as "none", 0, an empty string or NONE for an out-of-range index instead of throwing.
 */
using UnityEngine;
using Zenject;

using Zaltanix.Frameworks.MVC;
using Zaltanix.Core.Game.Utils.Log;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
	public class Quest : IModel
	{

        #region Initializers

        /// <summary>
        /// Both template.goal_check and template.goal_context must be non-null, since their Length
        /// is read here.
        /// </summary>
        public Quest(QuestStaticModel template, QuestDynamicModel data)
        {
            this.Template = template;
            this.Data = data;

			// here, we create copies of the arrays to make the data immutable (and ensure we don't create this array multiple times)
			GoalCheck = new string[template.goal_check.Length];
			for (int i = 0; i < template.goal_check.Length; ++i)
				GoalCheck [i] = template.goal_check [i];

			// Each context string is converted once with ToEnum, with EContext.NONE passed as the
			// fallback, so GetContext does no parsing per call.
			GoalContext = new EContext[template.goal_context.Length];
			for (int i = 0; i < template.goal_context.Length; ++i)
				GoalContext [i] = template.goal_context [i].ToEnum<EContext>( EContext.NONE );
        }

        #endregion

        #region Public Properties

		public string Id
		{
			get { return Data.id; }
			set { Data.id = value; }
		}
        public QuestStaticModel Template { get; private set; }
        public QuestDynamicModel Data { get; private set; }

		/// <summary>
		/// For a template id "q1" this yields "q1_DEFINITION".
		/// </summary>
		public string DefinitionKey { get { return Template.id + "_DEFINITION"; } }

		public string[] GoalCheck { get; private set;}
		public EContext[] GoalContext { get; private set; }

        public int StartTime
        {
            get { return Data.start_time; }
			set { Data.start_time = value; }
        }

        public bool IsCompleted
        {
			get { return Data.is_completed; }
			set { Data.is_completed = value; }
        }

        public bool IsClaimed
        {
			get { return Data.is_claimed; }
			set { Data.is_claimed = value; }
        }

        public bool IsCheckedInServer
        {
			get { return Template.resolved_at_server; }
        }

		/// <summary>
		/// Complement of IsCheckedInServer, so for any quest exactly one of the two is true.
		/// </summary>
		public bool IsCheckedInClient
		{
			get { return !Template.resolved_at_server; }
		}

        public int RewardsCount
        {
			// Counts only reward_resource; GetResourceRewardAmount checks reward_amount's own
			// length separately.
			get { return Template.reward_resource.Length; }
        }

        public int ChecksCount
        {
			get { return Template.goal_check.Length; }
        }

        #endregion

        #region Public Methods

        public bool GetIsServerQuest()
        {
            return Template.resolved_at_server;
        }

        public string GetResourceRewardId(int index)
        {
            // Index 3 on a quest with two rewards returns "none" rather than throwing.
            if (index < 0 || index >= Template.reward_resource.Length)
                return "none";

            return Template.reward_resource[index];
        }

        public int GetResourceRewardAmount(int index)
        {
            if (index < 0 || index >= Template.reward_amount.Length)
                return 0;

            return Template.reward_amount[index];
        }

		// CHECK TYPE

        public string GetCheckType(int index)
        {
			if (index < 0 || index >= GoalCheck.Length)
				return "none";

			return GoalCheck [index];
        }

		public EContext GetContext(int index)
		{
			if (index < 0 || index >= GoalContext.Length)
				return EContext.NONE;
			
			return GoalContext [index];
		}

        public string GetParameter(int index)
        {
			if (index < 0 || index >= Template.goal_parameter.Length)
				return string.Empty;

			return Template.goal_parameter[index];
        }

        public int GetTargetValue(int index)
        {
			if (index < 0 || index >= Template.goal_value.Length)
				return 0;

			return Template.goal_value[index];
        }
        /// <summary>
        /// Start amounts come from the per-player data, not the template, so they can differ per
        /// player for the same quest.
        /// </summary>
        public int GetInitialValue(int index)
        {
			if (index < 0 || index >= Data.goal_start_amount.Length)
				return 0;

			return Data.goal_start_amount[index];
        }

		public float GetProgress(int index)
        {
			if (index < 0 || index >= Data.progress.Length)
				return 0f;

			return Data.progress[index];
        }

        #endregion

        #region Factory

        /// <summary>
        /// Lets Zenject build a Quest from a template and a data object.
        /// </summary>
        public class Factory : Zenject.Factory<QuestStaticModel, QuestDynamicModel, Quest>
        {
        }

        #endregion

		#region Enums

		public enum EContext { NONE, GLOBAL, LOCAL }

		#endregion
    }
}
