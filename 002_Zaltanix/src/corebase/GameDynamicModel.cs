/*
 * Keeps the player's changing game state in string-keyed dictionaries, one per kind of record,
 * plus one main character held apart from the characters dictionary. Each dictionary property's
 * getter returns the live backing dictionary. Its setter, which Json.NET calls because of
 * ObjectCreationHandling.Replace, passes the incoming dictionary to the injected
 * IJsonSystem.PopulateDictionary with the existing backing dictionary as the target. Lookups
 * return null for unknown ids, except GetPlayer, which throws. Setters cast with `as`, so a value
 * of the wrong subtype is stored as null. The JSON system must be injected before any dictionary
 * setter or serialize method runs.
 */
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Statistics;
using zaltanix.json;
using zaltanix.core.model.character;
using zaltanix.buildings;
using Zenject;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace zaltanix.corebase
{
    /// <summary>
    /// TCharacter needs new() because main_player is built in its field initializer before any JSON
    /// is read.
    /// </summary>
    public class GameDynamicModel<TPlayer, TCharacter, TItems, TBuilding, TInventory, TProgress, TQuest, TQuestGroup, TStatisticsModel> : IGameDynamicModel
        where TPlayer : PlayerDynamicModel
        where TCharacter : CharacterDynamicModel, new()
        where TItems : ItemDynamicModel
        where TBuilding : BuildingDynamicModel
        where TInventory : InventoryDynamicModel
        where TProgress : ProgressDynamicModel
        where TQuest : QuestDynamicModel
        where TQuestGroup : QuestGroupDynamicModel
        where TStatisticsModel : StatisticsDynamicModel
    {
        /// <summary>
        /// Filled by Zenject. Every dictionary setter and GetSerialized method calls it, so they
        /// throw NullReferenceException if they run before injection.
        /// </summary>
        [Inject]
        protected IJsonSystem _jsonSystem;
        
        #region ATTRIBUTES
        /// <summary>
        /// With Reuse, Json.NET fills the existing main_player object instead of creating a new
        /// one. References to it handed out earlier by GetMainCharacter keep pointing at the loaded
        /// data.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse)]
        public TCharacter main_player = new TCharacter();
        
        protected Dictionary<string, TPlayer> _players = new Dictionary<string, TPlayer>();
        /// <summary>
        /// Replace makes Json.NET build a fresh dictionary from the JSON and hand it to the setter,
        /// rather than adding into the dictionary returned by the getter.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TPlayer> players {
            get {
                return _players;
            } 
            set {
                // The setter never reassigns _players, so the backing dictionary stays the same
                // instance and references taken from the getter earlier stay attached to it.
                _jsonSystem.PopulateDictionary(_players, value);
            }
        }

        protected Dictionary<string, TCharacter> _characters = new Dictionary<string, TCharacter>();
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TCharacter> characters {
            get {
                return _characters;
            }
            set {
                _jsonSystem.PopulateDictionary(_characters, value);
            }
        }
        
        protected Dictionary<string, TItems> _items = new Dictionary<string, TItems>();
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TItems> items {
            get {
                return _items;
            }
            set {
                _jsonSystem.PopulateDictionary(_items, value);
            }
        }
        
        protected Dictionary<string, TBuilding> _buildings = new Dictionary<string, TBuilding>();
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TBuilding> buildings {
            get {
                return _buildings;
            }
            set {
                _jsonSystem.PopulateDictionary(_buildings, value);
            }
        }
        
        protected Dictionary<string, TInventory> _inventories = new Dictionary<string, TInventory>();
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TInventory> inventories {
            get {
                return _inventories;
            }
            set {
                _jsonSystem.PopulateDictionary(_inventories, value);
            }
        }
        
        protected Dictionary<string, TProgress> _progress = new Dictionary<string, TProgress>();
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TProgress> progress {
            get {
                return _progress;
            }
            set {
                _jsonSystem.PopulateDictionary(_progress, value);
            }
        }
        
        protected Dictionary<string, TStatisticsModel> _statistics = new Dictionary<string, TStatisticsModel>();
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TStatisticsModel> statistics
        {
            get
            {
                return _statistics;
            }
            set
            {
                _jsonSystem.PopulateDictionary(_statistics, value);
            }
        }
        
        protected Dictionary<string, TQuest> _quests = new Dictionary<string, TQuest>();
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TQuest> quests {
            get {
                return _quests;
            }
            set {
                _jsonSystem.PopulateDictionary(_quests, value);
            }
        }

        protected Dictionary<string, TQuestGroup> _questGroups = new Dictionary<string, TQuestGroup>();
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TQuestGroup> questGroups {
            get {
                return _questGroups;
            }
            set {
                _jsonSystem.PopulateDictionary(_questGroups, value);
            }
        }
        #endregion
        
        #region GETS
        /// <summary>
        /// These key views are live, not copies. Calling a Set or Remove method on the same
        /// dictionary while enumerating one throws InvalidOperationException.
        /// </summary>
        public IEnumerable<string> Players {
            get { return players.Keys; }
        }
        
        public IEnumerable<string> Characters {
            get { return characters.Keys; }
        }
        
        public IEnumerable<string> Items {
            get { return items.Keys; }
        }
        
        public IEnumerable<string> Buildings {
            get { return buildings.Keys; }
        }
        
        public IEnumerable<string> Inventories {
            get { return inventories.Keys; }
        }
        
        public IEnumerable<string> Progress {
            get { return progress.Keys; }
        }
        
        public IEnumerable<string> Quests  {
            get { return quests.Keys; }
        }
        
        public IEnumerable<string> QuestsGroups {
            get { return questGroups.Keys; }
        }

        public IEnumerable<string> Statistics
        {
            get { return statistics.Keys; }
        }
        
        /// <summary>
        /// Uses the indexer rather than TryGetValue, so an unknown id throws KeyNotFoundException
        /// instead of returning null like the other getters.
        /// </summary>
        public PlayerDynamicModel GetPlayer(string id) {
            return players[id];
        }
        
        public CharacterDynamicModel GetMainCharacter() {
            return main_player;
        }
        
        public CharacterDynamicModel GetCharacter(string id) {
            // "MAIN_PLAYER" is a reserved id that always resolves to main_player. Even if
            // characters contains an entry under that key, GetCharacter("MAIN_PLAYER") never
            // returns that entry.
            if (id == "MAIN_PLAYER") {
                return main_player;
            }
            if (!characters.TryGetValue(id, out TCharacter character)) {
                return null;
            }
            return character;
        }
        
        public ItemDynamicModel GetItem(string id) {
            if (!items.TryGetValue(id, out TItems item)) {
                return null;
            }
            return item;
        }
        
        public BuildingDynamicModel GetBuilding(string id) {
            if (!buildings.TryGetValue(id, out TBuilding building)) {
                return null;
            }
            return building;
        }
        
        public InventoryDynamicModel GetInventory(string id)
        {
            if (!inventories.TryGetValue(id, out TInventory inventory))
            {
                return null;
            }
            return inventory;
        }

        /// <summary>
        /// Scans every inventory and compares its templateId field, so the cost grows with the
        /// number of inventories. It returns null when none match. If several inventories share a
        /// template, the one returned depends on dictionary enumeration order.
        /// </summary>
        public InventoryDynamicModel GetInventoryByTemplateId(string templateId)
        {
            foreach (var inventory in inventories)
            {
                if (inventory.Value.templateId == templateId)
                {
                    return inventory.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike GetInventoryByTemplateId, this compares no field. It uses the argument directly
        /// as the dictionary key, so progress entries must be stored under their template id for
        /// this to find them.
        /// </summary>
        public ProgressDynamicModel GetProgressByTemplateId(string templateId)
        {
            TProgress progress;
            // `this.` is required here because the local variable named progress hides the
            // property.
            if (!this.progress.TryGetValue(templateId, out progress))
            {
                return null;
            }
            return progress;
        }

        /// <summary>
        /// Returns -1 when there is no progress entry. For example, an unknown id gives -1, and an
        /// entry whose currentLevel is 3 gives 3.
        /// </summary>
        public int GetProgressLevel(string templateId)
        {
            ProgressDynamicModel progress = GetProgressByTemplateId(templateId);
            if (progress != null)
            {
                return progress.currentLevel;
            }
            return -1;
        }

        public QuestDynamicModel GetQuest(string id)
        {
            if (!quests.TryGetValue(id, out TQuest quest))
            {
                return null;
            }
            return quest;
        }

        public QuestGroupDynamicModel GetQuestGroup(string id)
        {
            if (!questGroups.TryGetValue(id, out var questGroup))
            {
                return null;
            }
            return questGroup;
        }

        public StatisticsDynamicModel GetStatistic(string id)
        {
            if (!statistics.TryGetValue(id, out var value))
            {
                return null;
            }

            return value;
        }

        #endregion

        #region SETS
        /// <summary>
        /// Every Set method casts with `as`. A value that is not the dictionary's concrete type is
        /// stored as null under the id, without an error. The key then still counts in Get...Count,
        /// while the matching getter returns null for it.
        /// </summary>
        public void SetPlayer(string id, PlayerDynamicModel player) {
            players[id] = player as TPlayer;
        }

        public void SetCharacter(string id, CharacterDynamicModel character) {
            characters[id] = character as TCharacter;
        }
        
        public void SetItem(string id, ItemDynamicModel item) {
            items[id] = item as TItems;
        }
        
        public void SetBuilding(string id, BuildingDynamicModel building) {
            buildings[id] = building as TBuilding;
        }
        
        public void SetInventory(string id, InventoryDynamicModel inventory) {
            inventories[id] = inventory as TInventory;
        }
        
        public void SetProgress(string id, ProgressDynamicModel value) {
            progress[id] = value as TProgress;
        }
        
        public void SetQuest(string id, QuestDynamicModel quest) {
            quests[id] = quest as TQuest;
        }
        
        public void SetQuestsGroup(string id, QuestGroupDynamicModel questGroup) {
            questGroups[id] = questGroup as TQuestGroup;
        }

        public void SetStatistic(string id, StatisticsDynamicModel statistic)
        {
            statistics[id] = statistic as TStatisticsModel;
        }

        /// <summary>
        /// Removing an id that is not present is a no-op; the false result from Dictionary.Remove
        /// is ignored.
        /// </summary>
        public void RemovePlayer(string id) {
            players.Remove(id);
        }
        
        public void RemoveCharacter(string id) {
            characters.Remove(id);
        }
        
        public void RemoveItem(string id) {
            items.Remove(id);
        }
        
        public void RemoveBuilding(string id) {
            buildings.Remove(id);
        }
        
        public void RemoveInventory(string id) {
            inventories.Remove(id);
        }
        
        public void RemoveProgress(string id) {
            progress.Remove(id);
        }
        
        public void RemoveQuest(string id) {
            quests.Remove(id);
        }
        
        public void RemoveQuestsGroup(string id) {
            questGroups.Remove(id);
        }

        public void RemoveStatistic(string id)
        {
            statistics.Remove(id);
        }

        /// <summary>
        /// Counts are raw dictionary counts, including entries stored as null by a failed `as` cast
        /// in a Set method.
        /// </summary>
        public int GetPlayerCount() {
            return players.Count;
        }
        
        public int GetCharacterCount() {
            return characters.Count;
        }
        
        public int GetItemCount() {
            return items.Count;
        }
        
        public int GetBuildingCount() {
            return buildings.Count;
        }
        
        public int GetInventoryCount() {
            return inventories.Count;
        }
        
        public int GetProgressCount() {
            return progress.Count;
        }
        
        public int GetQuestsCount() {
            return quests.Count;
        }
        
        public int GetQuestsGroupsCount() {
            return questGroups.Count;
        }

        public int GetStatisticsCount()
        {
            return statistics.Count;
        }
        
        /// <summary>
        /// The array is sized from Count before the loop, so it holds exactly one slot per
        /// building, in dictionary enumeration order. It is a snapshot: later Set or Remove calls
        /// do not change it.
        /// </summary>
        public BuildingDynamicModel[] GetBuildingsArray()
        {
            var array = new BuildingDynamicModel[buildings.Count];
            int count = 0;
            foreach (var val in buildings.Values)
            {
                array[count] = val;
                ++count;
            }

            return array;
        }
        #endregion

        #region SERIALIZATION

        /// <summary>
        /// Each method serializes a single dictionary. main_player is not part of any of these
        /// outputs.
        /// </summary>
        public string GetSerializedPlayerData()
        {
            return _jsonSystem.SerializeObject(players);
        }
        
        public string GetSerializedCharacterData() {
            return _jsonSystem.SerializeObject(characters);
        }

        public string GetSerializedItemsData() {
            return _jsonSystem.SerializeObject(items);
        }

        public string GetSerializedBuildingsData() {
            return _jsonSystem.SerializeObject(buildings);
        }

        public string GetSerializedInventoryData() {
            return _jsonSystem.SerializeObject(inventories);
        }

        public string GetSerializedProgressData() {
            return _jsonSystem.SerializeObject(progress);
        }
        
        public string GetSerializedQuestsData() {
            return _jsonSystem.SerializeObject(quests);
        }
        
        public string GetSerializedQuestsGroupsData() {
            return _jsonSystem.SerializeObject(questGroups);
        }

        public string GetSerializedStatisticsData()
        {
            return _jsonSystem.SerializeObject(statistics);
        }

        #endregion
        
        public void Save() {

        }

        /// <summary>
        /// Empties players, characters, items, buildings, inventories and progress. Quests, quest
        /// groups, statistics and main_player keep their contents.
        /// </summary>
        public void Clear() {
            players.Clear();
            characters.Clear();
            items.Clear();
            buildings.Clear();
            inventories.Clear();
            progress.Clear();
        }
    }
}
