/*
 * Keeps the client's quest state in step with the server and judges quest progress from live game
 * state. After each successful server call, signalled by an OnCallBaseOk message, it re-arms every
 * quest's subscriptions. Unless a setting turns it off, it then registers in the warehouses any
 * quest or group from the dynamic model that has no entry yet, built from its static template.
 * Claim pays the rewards into the user's resources, sends the claim call and drops the quest
 * everywhere. The completion checks read buildings, characters, items, progress, statistics,
 * resources or Elo for each goal and compare the gain since the goal's initial value with its
 * target.
 */
using UnityEngine;
using Zenject;
using System;
using System.Collections.Generic;

using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Frameworks.Statistics;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.buildings;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.quests;
using zaltanix.core.model.character;
using Zaltanix.Zombies.Model.Characters;
using zaltanix.corebase;
using zaltanix.corebase.user;

namespace Zaltanix.Core.Game.Base.Systems
{
	/// <summary>
	/// QuestSystem base class
	/// </summary>
	public class QuestsSystem
	{
		#region Inyected

        /// <summary>
        /// Arena entries looked up by the ids in the static model's arena list, for the arena-level
        /// goal.
        /// </summary>
        [Inject]
        private IWarehouse<Arena> _arenasWarehouse;
        [Inject]
        private IWarehouse<Quest> _questsWarehouse;
        [Inject]
        private IWarehouse<QuestGroup> _questsGroupWarehouse;
        [Inject]
        private IWarehouse<Progress> _progressWarehouse;
        /// <summary>
        /// Buildings, characters and items are scanned in full by the level and quantity goals.
        /// </summary>
        [Inject]
        private IWarehouse<Building> _buildingsWarehouse;
        [Inject]
        private IWarehouse<Character> _charactersWarehouse;
        [Inject]
        private IWarehouse<Item> _itemsWarehouse;
        
        /// <summary>
        /// Server time drives the start and end checks of groups and quests.
        /// </summary>
        [Inject]
        private ServerTimeController _serverTimeController;
        [Inject]
        private UserController _userController;
        [Inject]
        private StatisticsSystem _statisticsSystem;

        [Inject]
        private CallFactory _callFactory;
        [Inject]
        private Quest.Factory _questFactory;
        [Inject]
        private QuestGroup.Factory _questGroupFactory;
        /// <summary>
        /// Quest and group data of the local player. It is bound under the "localplayer" id, the
        /// same id CallBuildingsBase uses.
        /// </summary>
        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;
        [Inject]
        private IGameStaticModel _gameStaticModel;
        /// <summary>
        /// Its DISABLE_REBUILD_WAREHOUSES_IN_QUESTS flag decides whether OnCallSuccess rebuilds the
        /// warehouses.
        /// </summary>
        [Inject]
        private GameSettings _gameSettings;
        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;

		#endregion
		#region Constants

        private static Dictionary<string, int> _loot;
        private static Dictionary<string, int> _loot2;

		#endregion
		#region Publics
		#region Monobehaviour

        /// <summary>
        /// Zenject calls this inject method only after the fields above are filled, so _messageBus
        /// is set by the time it subscribes.
        /// </summary>
        [Inject]
        public void Initialize()
        {
            _messageBus.Subscribe<OnCallBaseOk>(OnCallSuccess);
        }

		#endregion
        #region Claim

        public void Claim(QuestGroup group, Quest quest, Action<CallQuestsClaim> onOk, Action<CallQuestsClaim> onFail)
        {
            // Marking the quest claimed first makes IsQuestAvailable return false for it at once.
            quest.IsClaimed = true;
            for (int i = 0; i < quest.RewardsCount; i++)
            {
                // Rewards are added locally before the call goes out. AddResourceAmount skips any
                // resource id the user model lacks.
                _userController.AddResourceAmount(quest.GetResourceRewardId(i), quest.GetResourceRewardAmount(i));
            }

            CallQuestsClaim claimCall = _callFactory.Create<CallQuestsClaim>();
            claimCall.QuestGroup = group.Id;
            claimCall.QuestId = quest.Id;
            // The callbacks only forward the reply, cast to its call type, and skip null handlers.
            // Neither reply changes the rewards or the removal done here.
            claimCall.Call(
                call => { if (onOk != null) { onOk((CallQuestsClaim)call); } },
                call => { if (onFail != null) { onFail((CallQuestsClaim)call); }}
            );

            // Removal runs right after the call is sent and does not wait for its reply.
            DeleteClaimedQuest(group, quest);
        }

        #endregion
        #region Refresh

        public void Refresh(Action<CallQuestsRefresh> onOk, Action<CallQuestsRefresh> onFail)
        {
            // Only sends the call and forwards its reply. Nothing here touches quests or
            // warehouses.
            CallQuestsRefresh refreshCall = _callFactory.Create<CallQuestsRefresh>();
            refreshCall.Call(
                call => { if (onOk != null) { onOk((CallQuestsRefresh)call); } },
                call => { if (onFail != null) { onFail((CallQuestsRefresh)call); }}
            );
        }

        #endregion
        #region Consolidate Quests

        /// <summary>
        /// The id has to leave the dynamic model as well. AddNewQuestsToWarehouses rebuilds from
        /// that model, so any quest left there would be registered again on the next successful
        /// call.
        /// </summary>
        protected void DeleteClaimedQuest(QuestGroup group, Quest quest)
        {
            group.Quests.Remove(quest.Id);
            _questsWarehouse.Unregister(quest.Id);
            _gameDynamicModel.RemoveQuest(quest.Id);
        }

        protected void OnCallSuccess(IMessageBusEvent eventData)
        {
            // This runs on every successful server call, for every quest id in the dynamic model.
            foreach (var questId in _gameDynamicModel.Quests)
            {
                _gameDynamicModel.GetQuest(questId).InitSubscriptions(_messageBus);
            }

            // With the flag set, quests and groups new to the dynamic model stay out of the
            // warehouses until a Consolidate method is called for them directly.
            if (!_gameSettings.DISABLE_REBUILD_WAREHOUSES_IN_QUESTS)
            {
                AddNewQuestsToWarehouses();
            }
        }

        private void CheckRxSubscriptions()
        {
        }

        private void AddNewQuestsToWarehouses()
        {
            foreach ( var questId in _gameDynamicModel.Quests )
            {
                ConsolidateQuestInWarehouses( questId );
            }

            foreach (var group in _gameDynamicModel.QuestsGroups)
            {
                ConsolidateQuestGroupInWarehouses(group);
            }

            // References are resolved only after both loops, so every quest and group added in
            // this pass is already registered.
            _questsWarehouse.ResolveAllReferences();
            _questsGroupWarehouse.ResolveAllReferences();
        }

        public Quest ConsolidateQuestInWarehouses( string id )
        {
            // When the dynamic data or its template is missing, the method logs an error and
            // returns null, so callers must handle null.
            QuestDynamicModel questDynamicModel = _gameDynamicModel.GetQuest( id );

            if ( questDynamicModel == null )
            {
                Debug.LogError( "No quest data found in game dynamic model with id " + id );
                return null;
            }

            QuestStaticModel questStaticModel = _gameStaticModel.GetQuest( questDynamicModel.template_id );

            if ( questStaticModel == null )
            {
                Debug.LogError( "No template with id " + questDynamicModel.template_id + " found for quest " + id );
                return null;
            }

            // An existing entry is returned unchanged, so repeated calls create each quest only
            // once. A later change in its data does not rebuild an entry that is already
            // registered.
            Quest quest = _questsWarehouse.Find( questDynamicModel.id );

            if ( quest == null )
            {
                quest = _questFactory.Create( questStaticModel, questDynamicModel );

                _questsWarehouse.Register( questDynamicModel.id, quest );
            }

            return quest;
        }

        /// <summary>
        /// Same lookup, creation and registration as ConsolidateQuestInWarehouses, applied to quest
        /// groups.
        /// </summary>
        public QuestGroup ConsolidateQuestGroupInWarehouses( string id )
        {
            QuestGroupDynamicModel questGroupDynamicModel = _gameDynamicModel.GetQuestGroup( id );

            if ( questGroupDynamicModel == null )
            {
                Debug.LogError( "No quest group data found in game dynamic model with id " + id );
                return null;
            }

            QuestGroupStaticModel questGroupStaticModel = _gameStaticModel.GetQuestGroup( questGroupDynamicModel.template_id );

            if ( questGroupStaticModel == null )
            {
                Debug.LogError( "No template with id " + questGroupDynamicModel.template_id + " found for quest group " + id );
                return null;
            }

            QuestGroup group = _questsGroupWarehouse.Find( questGroupDynamicModel.id );

            if ( group == null )
            {
                group = _questGroupFactory.Create( questGroupStaticModel, questGroupDynamicModel );

                _questsGroupWarehouse.Register( questGroupDynamicModel.id, group );
            }

            return group;
        }

        #endregion
        #region Query

        public bool CheckQuestCompletion(Quest quest)
        {
            // Quests the server judges are taken at their IsCompleted flag, and no goals are
            // evaluated.
            if (quest.GetIsServerQuest())
            {
                return quest.IsCompleted;
            }

            // Every goal must pass, so a quest with no goals counts as completed.
            for (int i = 0; i < quest.GoalCheck.Length; i++)
            {
                // Only LOCAL goals measure from their initial value; other goals pass 0. For
                // example, a LOCAL goal with initial 4 and target 3 needs a value of 7, while a
                // non-LOCAL goal with target 3 needs 3.
                int initialValue = quest.GetContext(i) == Quest.EContext.LOCAL ? quest.GetInitialValue(i) : 0;
                if (!CheckGoal(quest.GetCheckType(i), quest.GetParameter(i), initialValue, quest.GetTargetValue(i)))
                {
                    return false;
                }
            }

            return true;
        }

        public bool CheckQuestsCompletion(QuestGroup questGroup)
        {
            foreach (KeyValuePair<string, Quest> pair in questGroup.Quests)
            {
                // Quests already flagged completed are skipped. A group with no quests returns
                // true.
                if (IsQuestCompleted(pair.Value)) continue;
                if (!CheckQuestCompletion(pair.Value)) return false;
            }

            return true;
        }

        public bool CheckQuestsCompletion()
        {
            // Only groups inside their time window are checked. The result is true when no group
            // qualifies.
            foreach (QuestGroup questGroup in _questsGroupWarehouse)
            {
                if (!IsGroupAvailable(questGroup)) continue;
                if (!CheckQuestsCompletion(questGroup)) return false;
            }

            return true;
        }

        public bool IsGroupAvailable(QuestGroup group)
        {
            int timestamp = _serverTimeController.GetServerTimestamp();
            // Both bounds are inclusive: with start 100 and end 200, every timestamp from 100 to
            // 200 passes.
            return timestamp >= group.StartTime && timestamp <= group.EndTime;
        }

        public bool IsQuestAvailable(QuestGroup group, Quest quest)
        {
            // Besides the group window, only the quest's own start time and claimed flag are
            // checked.
            if (!IsGroupAvailable(group)) return false;

            int timestamp = _serverTimeController.GetServerTimestamp();
            if (timestamp < quest.StartTime) return false;
            if (quest.IsClaimed) return false;

            return true;
        }

        public bool IsQuestCompleted(Quest quest)
        {
            // Reads the flag only. Unlike CheckQuestCompletion, it never evaluates goals.
            return quest.IsCompleted;
        }

        /// <summary>
        /// Measures each check type the same way the Check helpers do. "none" and unknown types
        /// give 0, and then, as for any type, LOCAL context subtracts initialValue.
        /// </summary>
        public int GetCurrentProgress(string checkType, Quest.EContext context, string parameter, int initialValue)
        {
            int value = 0;
            switch (checkType)
            {
                case "none":
                    value = 0;
                    break;
                case "CHECK_BUILDING_LEVEL":
                    foreach (Building building in _buildingsWarehouse)
                    {
                        if (building.Template.id == parameter)
                        {
                            // The result is the highest Level plus one among buildings of that
                            // template. A single level-0 building gives 1, and no matching
                            // building gives 0.
                            if (building.Level + 1 > value)
                            {
                                value = building.Level + 1;
                            }
                        }
                    }
                    break;

                case "CHECK_CHARACTER_LEVEL":
                    foreach (Character character in _charactersWarehouse)
                    {
                        if (character.Template.id == parameter)
                        {
                            if (character.Level + 1 > value)
                            {
                                value = character.Level + 1;
                            }
                        }
                    }
                    break;

                case "CHECK_ITEM_QUANTITY":
                    foreach (Item characterItem in _itemsWarehouse)
                    {
                        if (characterItem.TemplateId == parameter)
                        {
                            // Counts one for each item entry whose template matches.
                            value++;
                        }
                    }
                    break;

                case "CHECK_PROGRESS_AMOUNT":
                    value = _progressWarehouse.Find(parameter).Data.currentLevel;
                    break;

                case "CHECK_STATISTIC":
                    value = _statisticsSystem.GetProgressValue(parameter);
                    break;

                case "CHECK_QUEST_COMPLETED":
                    // Leaves the value at 0. Completion of this goal is only judged in CheckGoal.
                    break;

                case "CHECK_RESOURCE_AMOUNT":
                    value = _userController.GetResourceAmount(parameter);
                    break;
                case "CHECK_RESOURCE_COLLECTION_AMOUNT":
                    // The progress key is the parameter with "_COLLECTED" appended, so "gold"
                    // reads "gold_COLLECTED".
                    value = _progressWarehouse.Find(parameter+"_COLLECTED").Data.currentLevel;
                    break;
                case "CHECK_ARENA_LEVEL":

                    int elo = _userController.GetElo();
                    int index = 0;

                    foreach( string arenaId in _gameStaticModel.Arenas )
                    {
                        Arena arena = _arenasWarehouse.Find( arenaId );

                        // The value ends as the index, in static-model order, of the last arena
                        // whose range from MinElo up to but not including MaxElo holds the Elo.
                        // With arenas [0,1000) and [1000,2000), an Elo of 1500 gives 1, and an Elo
                        // outside every range gives 0.
                        if ( arena.MinElo <= elo && elo < arena.MaxElo )
                        {
                            value = index;
                        }
                        index++;
                    }

                    break;
            }

            if (context == Quest.EContext.LOCAL)
            {
                value -= initialValue;
            }
            return value;
        }

        private bool CheckGoal(string checkType, string parameter, int initialValue, int targetValue)
        {
            
            // Unknown check types fall through to false, and "none" never passes.
            switch (checkType)
            {
                case "none":
                    return false;

                case "CHECK_BUILDING_LEVEL":
                    return CheckBuildingLevel(parameter, initialValue, targetValue);

                case "CHECK_CHARACTER_LEVEL":
                    return CheckCharacterLevel(parameter, initialValue, targetValue);

                case "CHECK_ITEM_QUANTITY":
                    return CheckItemQuantity(parameter, initialValue, targetValue);

                case "CHECK_PROGRESS_AMOUNT":
                    return CheckProgress(parameter, initialValue, targetValue);

                case "CHECK_QUEST_COMPLETED":
                    // Ignores the initial and target values. A quest no longer registered was
                    // claimed, so it counts as completed.
                    return CheckQuest(parameter);

                case "CHECK_RESOURCE_AMOUNT":
                    return CheckResource(parameter, initialValue, targetValue);

                case "CHECK_RESOURCE_COLLECTION_AMOUNT":
                    return CheckResourceCollection(parameter, initialValue, targetValue);

                case "CHECK_STATISTIC":
                    return CheckStatistic(parameter, initialValue, targetValue);

                case "CHECK_ARENA_LEVEL":

                    return CheckArenaLevel( initialValue, targetValue );

            }

            return false;
        }

        /// <summary>
        /// Uses the same arena index as in GetCurrentProgress, then applies CheckValue.
        /// </summary>
        private bool CheckArenaLevel(int initialValue, int targetValue)
        {
            var value = 0;
            var index = 0;

            int elo = _userController.GetElo();

            foreach (string arenaId in _gameStaticModel.Arenas)
            {
                Arena arena = _arenasWarehouse.Find(arenaId);

                if (arena.MinElo <= elo && elo < arena.MaxElo)
                {
                    value = index;
                }
                index++;
            }

            return CheckValue(initialValue, value, targetValue);
        }

        private bool CheckResource(string parameter, int initialValue, int targetValue)
        {
            int value = _userController.GetResourceAmount(parameter);
            return CheckValue(initialValue, value, targetValue);
        }

        private bool CheckResourceCollection(string parameter, int initialValue, int targetValue)
        {
            // Reads the same "_COLLECTED" progress key as GetCurrentProgress.
            int value = _progressWarehouse.Find(parameter + "_COLLECTED").Data.currentLevel;
            return CheckValue(initialValue, value, targetValue);
        }

        private bool CheckProgress(string parameter, int initialValue, int targetValue)
        {
            int value = _progressWarehouse.Find(parameter).Data.currentLevel;
            return CheckValue(initialValue, value, targetValue);
        }

        private bool CheckQuest(string parameter)
        {
            Quest quest = _questsWarehouse.Find(parameter);
            return quest == null || quest.IsCompleted;
        }

        /// <summary>
        /// Uses the same highest-level-plus-one measure as GetCurrentProgress.
        /// </summary>
        private bool CheckBuildingLevel(string parameter, int initialValue, int targetValue)
        {
            int value = 0;
            foreach (Building building in _buildingsWarehouse)
            {
                if (building.Template.id == parameter)
                {
                    if (building.Level + 1 > value)
                    {
                        value = building.Level + 1;
                    }
                }
            }
            return CheckValue(initialValue, value, targetValue);
        }

        private bool CheckCharacterLevel(string parameter, int initialValue, int targetValue)
        {
            int value = 0;
            foreach (Character character in _charactersWarehouse)
            {
                if (character.Template.id == parameter)
                {
                    if (character.Level + 1 > value)
                    {
                        value = character.Level + 1;
                    }
                }
            }
            return CheckValue(initialValue, value, targetValue);
        }

        private bool CheckItemQuantity(string parameter, int initialValue, int targetValue)
        {
            int value = 0;
            foreach (Item characterItem in _itemsWarehouse)
            {
                if (characterItem.TemplateId == parameter)
                {
                    value++;
                }
            }
            return CheckValue(initialValue, value, targetValue);
        }

        private bool CheckStatistic(string parameter, int initialValue, int targetValue)
        {
            int value = _statisticsSystem.GetProgressValue(parameter);
            return CheckValue(initialValue, value, targetValue);
        }

        /// <summary>
        /// The gain since the initial value must reach the target, as GetCurrentProgress shows it.
        /// For example, initial 3, current 8 and target 5 passes; target 8 does not.
        /// </summary>
        private bool CheckValue(int initialValue, int currentValue, int targetValue)
        {
            return currentValue - initialValue >= targetValue;
        }

		#endregion
		#endregion
	}
}
