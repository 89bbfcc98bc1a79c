/*
 * Records one atlas as a map from sprite name to GUID, with Name set once by the constructor. The
 * map field is what Json.NET serializes. Names are unique keys, and deletions skip names that are
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders {

    [Serializable]
    public class AtlasData {

        [JsonProperty()]
        public Dictionary<string, string> spriteAtlas = new Dictionary<string, string>(); 

        public AtlasData (string name)
        {
            Name = name;
        }

        public int Count
        {
            get
            {
                return spriteAtlas.Count;
            }
        }

        public string Name { get; private set; }

        public void AddSprite(string name, string guid)
        {
            // A name already present keeps its first GUID, and the new one is ignored.
            if (!spriteAtlas.ContainsKey(name))
            {
                try
                {
                    spriteAtlas.Add(name, guid);
                }
                catch(Exception e)
                {
                    Debug.Log(e.Message);
                }
            }
        }

        public List<string> GetAllGUID()
        {
            return new List<string>(spriteAtlas.Values);
        }

        /// <summary>
        /// Enumerates the values up to the given position, so the cost grows with the index; an
        /// index out of range throws ArgumentOutOfRangeException.
        /// </summary>
        internal string GetGUIDAt(int index)
        {
            return spriteAtlas.Values.ElementAt(index);
        }

        internal void DeleteGUID(string GUID)
        {
        }

        internal void Delete(string itemToDelete)
        {
            if (spriteAtlas.ContainsKey(itemToDelete))
            {
                spriteAtlas.Remove(itemToDelete);
            }
        }

        internal void Delete(List<string> itemsToDelete)
        {
            foreach(var item in itemsToDelete)
            {
                Delete(item);
            }
        }
    }
}
