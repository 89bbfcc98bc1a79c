/*
 * Collects sprite GUIDs grouped by packing tag, with one AtlasData per tag created on first use.
 * Save writes the whole set to PATH as JSON through Json.NET. The private atlases dictionary is
 * serialized because of its JsonProperty attribute, and the counts walk it on each read.
 */
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;
using System;
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders {
    public class SpritesDB {

        /// <summary>
        /// A relative path, resolved against the process's current directory when Save runs.
        /// </summary>
        public const string PATH = "Assets/Resources/Atlas.json";

        [JsonProperty()]
        private Dictionary<string, AtlasData> atlases = new Dictionary<string, AtlasData>();

        public int AtlasCount
        {
            get
            {
                return atlases.Count;
            }
        }

        public int SpritesCount
        {
            get
            {
                int count = 0;
                foreach (var atlas in atlases.Values) {
                    count += atlas.Count;
                }

                return count;
            }
        }

        internal void Add(string packingTag, string name, string guid)
        {
            if (!atlases.ContainsKey(packingTag))
            {
                AtlasData data = new AtlasData(packingTag);
                atlases.Add(packingTag, data);
            }

            atlases[packingTag].AddSprite(name, guid);
        }

        internal List<string> GetAllPackingTags()
        {
            var tags = new List<string>(atlases.Keys);
            return tags;
        }

        public void Save()
        {
            // Deleting the old file first and opening with FileMode.Create both replace the file
            // in full, so no bytes from a longer earlier file remain.
            string json = JsonConvert.SerializeObject(this);

            if (File.Exists(PATH))
            {
                File.Delete(PATH);
            }

            using (var fs = new FileStream(PATH, FileMode.Create))
            {
                fs.Position = 0;
                using (var sw = new StreamWriter(fs))
                {
                    sw.Write(json);
                }
            }
        }

        internal Dictionary<string, AtlasData> GetAllSprites()
        {
            // Returns the live dictionary, so changes made by the caller change this database.
            return atlases;
        }

        internal AtlasData GetAtlasAt(int index)
        {
            try
            {
                // An out-of-range index is logged and gives null, while DeleteAtlas lets the same
                // case throw.
                return atlases.Values.ElementAt(index);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }

            return null;
        }

        internal void DeleteAtlas(int index)
        {
            string key = atlases.Keys.ElementAt(index);
            atlases.Remove(key);
        }
    }
}
