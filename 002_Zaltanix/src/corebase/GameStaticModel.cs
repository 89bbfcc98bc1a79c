/*
 * Caches the game's static definitions in public string-keyed dictionaries, together with a
 * dictionary of crc strings. When Zenject injects the object, it restores every dictionary from
 * one JSON string kept in ObscuredPrefs under "gameData", unless settings.forceReloadCrc is set.
 * Save writes the whole object back under that same key. The dictionaries are public fields, so
 * they go into that JSON, while the key-list properties are marked JsonIgnore. Lookups return null
 * for unknown ids, and an empty string for crcs. Setters cast with `as` into the generic types.
 */
using zaltanix.resources;
using zaltanix.json;
using Zenject;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using zaltanix.core.model.character;
using zaltanix.buildings;
using zaltanix.coreserver;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Quests;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace zaltanix.corebase
{
    public class GameStaticModel<TInApps, TInGames, TResources, TCharacters, TLeveling, TItems, TBuildings, TInventory, TConfig,
                                TGachaSpin, TBundle, TArena, TQuest, TQuestGroup> : IGameStaticModel
        where TInApps : InAppStaticModel
        where TInGames : InGameStaticModel
        where TResources : ResourceStaticModel
        where TCharacters : CharacterStaticModel
        where TLeveling : LevelingStaticModel
        where TItems : ItemStaticModel
        where TBuildings : BuildingStaticModel
        where TInventory : InventoryStaticModel
        where TConfig : ConfigurationStaticModel
        where TGachaSpin : GachaSpinStaticModel
        where TBundle : BundleModel
        where TArena : ArenaStaticModel
        where TQuest : QuestStaticModel
        where TQuestGroup : QuestGroupStaticModel
    {
        /// <summary>
        /// Both injected fields are read in OnInject, which Zenject runs only after field
        /// injection, so they are set by then.
        /// </summary>
        [Inject]
        private IJsonSystem _jsonSystem;
        
        [Inject]
        private CoreServerSettings settings;
        
        /// <summary>
        /// Read from and written straight to ObscuredPrefs on every access under "lpid". It is not
        /// held in a field and not touched by Clear; it reads as an empty string until set.
        /// </summary>
        public string LocalUserId {
            get {
                return ObscuredPrefs.GetString("lpid", string.Empty);
            }
            set {
                ObscuredPrefs.SetString("lpid", value);
            }
        }
        
        public Dictionary<string, string> crcList = new Dictionary<string, string>();
        public Dictionary<string, TInApps> inApps = new Dictionary<string, TInApps>();
        public Dictionary<string, TInGames> inGames = new Dictionary<string, TInGames>();
        public Dictionary<string, TResources> resources = new Dictionary<string, TResources>();
        public Dictionary<string, TCharacters> characters = new Dictionary<string, TCharacters>();
        /// <summary>
        /// This dictionary's value type is the base LevelingStaticModel, but SetLeveling still
        /// casts to TLeveling. Any leveling object that is not a TLeveling is therefore stored as
        /// null.
        /// </summary>
        public Dictionary<string, LevelingStaticModel> leveling = new Dictionary<string, LevelingStaticModel>();
        public Dictionary<string, TItems> items = new Dictionary<string, TItems>();
        public Dictionary<string, TBuildings> buildings = new Dictionary<string, TBuildings>();
        public Dictionary<string, TInventory> inventories = new Dictionary<string, TInventory>();
        public Dictionary<string, TConfig> config = new Dictionary<string, TConfig>();
        public Dictionary<string, TGachaSpin> spins = new Dictionary<string, TGachaSpin>();
        public Dictionary<string, TBundle> bundles = new Dictionary<string, TBundle>();
        public Dictionary<string, TArena> arenas = new Dictionary<string, TArena>();
        public Dictionary<string, TQuestGroup> questGroups = new Dictionary<string, TQuestGroup>();
        public Dictionary<string, TQuest> quests = new Dictionary<string, TQuest>();
        
        /// <summary>
        /// Runs once on injection and loads the cached static data before any other use of the
        /// object.
        /// </summary>
        [Inject]
        private void OnInject()
        {
            string gameJson = ObscuredPrefs.GetString("gameData", string.Empty);
            // The cache is read only when one was saved and no reload is forced; otherwise every
            // dictionary stays empty as initialized.
            if (gameJson != string.Empty && !settings.forceReloadCrc) {
                try 
                {
                    // Fills this same instance in place, so the dictionaries listed above receive
                    // the saved entries.
                    _jsonSystem.PopulateObject(gameJson, this);
                }
                catch (Exception) {
                    Debug.LogError("UNABLE TO DESERIALIZE GAME STATIC DATA CONTENT. FORCING RELOAD.");
                    // On failure only crcList is replaced with an empty dictionary, which makes
                    // every GetCrc return string.Empty afterwards. The other dictionaries are not
                    // reset here.
                    crcList = new Dictionary<string, string>();
                }
            }
        }

        /// <summary>
        /// Empties all fifteen dictionaries in memory only. The "gameData" entry in ObscuredPrefs
        /// stays until the next Save, and LocalUserId is not affected.
        /// </summary>
        public void Clear() {
            crcList.Clear();
            inApps.Clear();
            inGames.Clear();
            resources.Clear();
            characters.Clear();
            leveling.Clear();
            items.Clear();
            buildings.Clear();
            inventories.Clear();
            config.Clear();
            spins.Clear();
            bundles.Clear();
            arenas.Clear();
            questGroups.Clear();
            quests.Clear();
        }

        /// <summary>
        /// Serializes the whole object, so the saved string is the one OnInject reads back. Each
        /// call overwrites the previous cache.
        /// </summary>
        public void Save() {
            string gameData = _jsonSystem.SerializeObject(this);
            ObscuredPrefs.SetString("gameData", gameData);
        }
        
        #region PROPERTIES
        /// <summary>
        /// JsonIgnore keeps these derived key views out of the JSON that Save writes and OnInject
        /// reads.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Crcs {
            get { return crcList.Keys; }
        }
        
        [JsonIgnore]
        public IEnumerable<string> InApps {
            get { return inApps.Keys; }
        }
        
        [JsonIgnore]
        public IEnumerable<string> InGames {
            get { return inGames.Keys; }
        }
        
        [JsonIgnore]
        public IEnumerable<string> Resources {
            get { return resources.Keys; }
        }
        
        [JsonIgnore]
        public IEnumerable<string> Characters {
            get { return characters.Keys; }
        }

        [JsonIgnore]
        public IEnumerable<string> Levelings {
            get { return leveling.Keys; }
        }
        
        [JsonIgnore]
        public IEnumerable<string> Items {
            get { return items.Keys; }
        }
        
        [JsonIgnore]
        public IEnumerable<string> Buildings {
            get { return buildings.Keys; }
        }
        
        [JsonIgnore]
        public IEnumerable<string> Inventories {
            get { return inventories.Keys; }
        }
        
        [JsonIgnore]
        public IEnumerable<string> Configurations {
            get { return config.Keys; }
        }
        
        [JsonIgnore]
        public IEnumerable<string> GachaSpins {
            get { return spins.Keys; }
        }

        [JsonIgnore]
        public IEnumerable<string> Bundles {
            get { return bundles.Keys; }
        }

        [JsonIgnore]
        public IEnumerable<string> Arenas {
            get { return arenas.Keys; }
        }

        [JsonIgnore]
        public IEnumerable<string> QuestGroups {
            get { return questGroups.Keys; }
        }

        [JsonIgnore]
        public IEnumerable<string> Quests {
            get { return quests.Keys; }
        }
        #endregion

        #region GETS
        /// <summary>
        /// Returns string.Empty, not null, for an unknown id, so callers compare against an empty
        /// string.
        /// </summary>
        public string GetCrc(string id) {
            if (!crcList.TryGetValue(id, out string val)) {
                return string.Empty;
            }
            return val;
        }
        
        public InAppStaticModel GetInApp(string id) {
            if (!inApps.TryGetValue(id, out TInApps val)) {
                return null;
            }
            return val;
        }

        public InGameStaticModel GetInGame(string id) {
            if (!inGames.TryGetValue(id, out TInGames val)) {
                return null;
            }
            return val;
        }
        
        public ResourceStaticModel GetResource(string id) {
            if (!resources.TryGetValue(id, out TResources val)) {
                return null;
            }
            return val;
        }
        
        public CharacterStaticModel GetCharacter(string id) {
            if (!characters.TryGetValue(id, out TCharacters val)) {
                return null;
            }
            return val;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by callers show up in this
        /// cache and in the next Save.
        /// </summary>
        public Dictionary<string, LevelingStaticModel> GetLeveling(){
            return leveling;
        }
        
        public ItemStaticModel GetItem(string id) {
            if (!items.TryGetValue(id, out TItems val)) {
                return null;
            }
            return val;
        }
        
        public BuildingStaticModel GetBuilding(string id) {
            if (!buildings.TryGetValue(id, out TBuildings val)) {
                return null;
            }
            return val;
        }
        
        public InventoryStaticModel GetInventory(string id) {
            if (!inventories.TryGetValue(id, out TInventory val)) {
                return null;
            }
            return val;
        }
        
        /// <summary>
        /// The configuration is a single entry under the fixed key "config". Ids stored under any
        /// other key in config are not returned here.
        /// </summary>
        public ConfigurationStaticModel GetConfiguration() {
            if (!config.TryGetValue("config", out TConfig val)) {
                return null;
            }
            return val;
        }
        
        public GachaSpinStaticModel GetGachaSpin(string id) {
            if (!spins.TryGetValue(id, out TGachaSpin val)) {
                return null;
            }
            return val;
        }

        public BundleModel GetBundleModel(string id) {
            if(!bundles.TryGetValue(id, out TBundle val)){
                return null;
            }
            return val;
        }

        public ArenaStaticModel GetArena(string id) {
            if (!arenas.TryGetValue(id, out TArena val)) {
                return null;
            }
            return val;
        }

        public QuestGroupStaticModel GetQuestGroup(string id) {
            if (!questGroups.TryGetValue(id, out TQuestGroup val)) {
                return null;
            }

            return val;
        }

        public QuestStaticModel GetQuest(string id) {
            if (!quests.TryGetValue(id, out TQuest val)) {
                return null;
            }

            return val;
        }
        #endregion

        #region RESOURCE ACCESSORS
        /// <summary>
        /// Copies the values into an array sized from Count before the loop. The snapshot does not
        /// follow later changes to resources.
        /// </summary>
        public ResourceStaticModel[] GetResourcesArray()
        {
            var array = new ResourceStaticModel[resources.Count];
            int count = 0;
            foreach (var val in resources.Values)
            {
                array[count] = val;
                ++count;
            }

            return array;
        }

        /// <summary>
        /// Returns the id of the first resource whose premium flag is true, in dictionary
        /// enumeration order, or null when none is premium. If several are premium, which one is
        /// returned depends on that order.
        /// </summary>
        public string GetPremiumResourceId()
        {
            foreach (var val in resources)
            {
                var resource = val.Value;
                if (resource.premium)
                {
                    return resource.id;
                }
            }

            return null;
        }
        #endregion

        #region SETS
        /// <summary>
        /// Stores or overwrites the crc under id; because GetCrc treats a missing id as empty, an
        /// empty value here reads the same as no entry.
        /// </summary>
        public void SetCrc(string id, string value) {
            crcList[id] = value;
        }
        
        /// <summary>
        /// Like every setter below, this casts with `as`, so an argument that is not the
        /// dictionary's generic type is stored as null and later read back as null.
        /// </summary>
        public void SetInApp(string id, InAppStaticModel inApp) {
            inApps[id] = inApp as TInApps;
        }

        public void SetInGame(string id, InGameStaticModel inGame) {
            inGames[id] = inGame as TInGames;
        }
            
        public void SetResource(string id, ResourceStaticModel resource) {
            resources[id] = resource as TResources;
        }
        
        public void SetCharacter(string id, CharacterStaticModel character) {
            characters[id] = character as TCharacters;
        }

        public void SetLeveling(string id, LevelingStaticModel leveling) {
            this.leveling[id] = leveling as TLeveling;
        }
        
        public void SetItem(string id, ItemStaticModel item) {
            items[id] = item as TItems;
        }
        
        public void SetBuilding(string id, BuildingStaticModel building) {
            buildings[id] = building as TBuildings;
        }
        
        public void SetInventory(string id, InventoryStaticModel inventory) {
            inventories[id] = inventory as TInventory;
        }

        public void SetGachaSpin(string id, GachaSpinStaticModel gachaSpin) {
            spins[id] = gachaSpin as TGachaSpin;
        }

        public void SetArena(string id, ArenaStaticModel arena) {
            arenas[id] = arena as TArena;
        }

        public void SetQuestGroup(string id, QuestGroupStaticModel questGroup) {
            questGroups[id] = questGroup as TQuestGroup;
        }

        public void SetQuest(string id, QuestStaticModel quest) {
            quests[id] = quest as TQuest;
        }
        #endregion

        #region SERIALIZE CONTENT
        /// <summary>
        /// Each method serializes a single dictionary on its own, separate from the full-object
        /// JSON that Save writes.
        /// </summary>
        public string GetSerializedCrcData() {
            return _jsonSystem.SerializeObject(crcList);
        }

        public string GetSerializedInAppData() {
            return _jsonSystem.SerializeObject(inApps);
        }

        public string GetSerializedInGameData() {
            return _jsonSystem.SerializeObject(inGames);
        }

        public string GetSerializedResourceData() {
            return _jsonSystem.SerializeObject(resources);
        }
        
        public string GetSerializedCharacterData() {
            return _jsonSystem.SerializeObject(characters);
        }
        
        public string GetSerializedLevelingData() {
            return _jsonSystem.SerializeObject(leveling);
        }
        
        public string GetSerializedItemData() {
            return _jsonSystem.SerializeObject(items);
        }

        public string GetSerializedBuildingData() {
            return _jsonSystem.SerializeObject(buildings);
        }
        
        public string GetSerializedInventoryData() {
            return _jsonSystem.SerializeObject(inventories);
        }

        public string GetSerializedConfigurationData() {
            return _jsonSystem.SerializeObject(config);
        }

        public string GetSerializedGachaSpinData() {
            return _jsonSystem.SerializeObject(spins);
        }

        public string GetSerializedArenaData() {
            return _jsonSystem.SerializeObject(arenas);
        }

        public string GetSerializedQuestGroupData() {
            return _jsonSystem.SerializeObject(questGroups);
        }

        public string GetSerializedQuestData() {
            return _jsonSystem.SerializeObject(quests);
        }
        #endregion
    }
}
