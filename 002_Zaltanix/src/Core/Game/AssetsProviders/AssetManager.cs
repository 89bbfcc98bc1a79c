/*
 * Gives the game one entry point for loading assets by name, backed by a chain of providers that
 * each try to load and pass misses on. The chain runs from the bundle provider to the sprite
 * atlas, when one was found in Resources, and ends at the Resources folder. Unload requests follow
 * the same chain. Atlas holds a serialized list of name and sprite pairs that Setup turns into a
 * lookup dictionary.
 */
using Zaltanix.Messaging;

using System.Collections.Generic;
using UnityEngine;
using Zenject;
using zaltanix.corebase;
using System.Linq;
using System;

namespace Zaltanix.Core.Game.AssetsProviders {

    public class AssetManager : IAssetProvider, IDisposable, IProvideFromAtlas
    {
        private const string ATLAS_NAME = "SpriteAtlas";
        private IMessageBus bus;
        private AssetProvider nextProvider;

        private FromResourcesFolderProvider resourcesProvider;
        private FromBundleProvider bundleProvider;
        private FromAtlasProvider atlasProvider;
        private IGameStaticModel staticModel;

        [Inject]
        public AssetManager(IMessageBus bus, IGameStaticModel staticModel) {
            this.bus = bus;
            resourcesProvider = new FromResourcesFolderProvider(null);

            // The atlas is loaded once and kept loaded (MANUAL), and Setup builds its lookup
            // before any sprite request.
            Atlas atlas = resourcesProvider.ProvideResourceByName<Atlas>(ATLAS_NAME, false, CleanType.MANUAL);
            if (atlas != null) {
                atlas.Setup();
                atlasProvider = new FromAtlasProvider (resourcesProvider, atlas);
                bundleProvider = new FromBundleProvider(atlasProvider, bus, staticModel);
            } else {
                // Without an atlas, the bundle provider falls straight back to the Resources
                // folder, and atlasProvider stays null.
                bundleProvider = new FromBundleProvider(resourcesProvider, bus, staticModel);
                Debug.LogError("#AssetManager# Atlas is not created!");
            }

            nextProvider = bundleProvider;
            this.staticModel = staticModel;
        }

        public Sprite ProvideSpriteFromAtlasByName(string name)
        {
            if (atlasProvider == null) {
                Debug.LogError("#AssetManager# Atlas is not created!");
                return null;
            }
            
            // A name missing from the atlas is passed on to the Resources folder provider.
            return atlasProvider.ProvideResourceByName<Sprite>(name, false, CleanType.MANUAL);
        }

        /// <summary>
        /// Defaults to ON_EXIT_SCENE, so a bundle asset loaded without an explicit clean type is
        /// released on the next ExitSceneEvent.
        /// </summary>
        public T ProvideResourceByName<T>(string name, bool closeBundle = false, CleanType cleanType = CleanType.ON_EXIT_SCENE) where T : UnityEngine.Object
        {
            return nextProvider.ProvideResourceByName<T>(name, closeBundle, cleanType);

        }

        public bool UnloadResource(string name)
        {
            return nextProvider.UnloadResource(name);
        }

        public void Dispose()
        {
            resourcesProvider.Dispose();
            bundleProvider.Dispose();

            nextProvider = null;
            resourcesProvider = null;
            bundleProvider = null;

         }
    }


/// <summary>
/// Base link of the provider chain: a subclass either serves a request or passes it to
/// nextProvider, which is null at the chain's end.
/// </summary>
internal abstract class AssetProvider : IAssetProvider, IDisposable
    {
        protected AssetProvider nextProvider;

        public AssetProvider(AssetProvider nextProvider)
        {
            this.nextProvider = nextProvider;
        }
        public abstract void Dispose();
        public abstract T ProvideResourceByName<T>(string name, bool closeBundle, CleanType cleanType) where T : UnityEngine.Object;
        public abstract bool UnloadResource(string name);
    }

}


[Serializable]
class SpriteData : IEquatable<SpriteData>
{
    public Sprite sprite;
    public string name;

    /// <summary>
    /// Equality is by name only, so List.Contains in Atlas.AddSprite treats two entries with the
    /// same name as duplicates whatever their sprite.
    /// </summary>
    public bool Equals(SpriteData other)
    {
        return name == other.name;
    }
}

[Serializable]
public class Atlas : MonoBehaviour{

    [SerializeField]
    List<SpriteData> spritesData = new List<SpriteData>();

    Dictionary<string, Sprite> atlasDict = new Dictionary<string, Sprite>();
    /// <summary>
    /// When names repeat, the first entry wins. GetSprite finds nothing until this has run, and
    /// sprites added later need another call.
    /// </summary>
    public void Setup () {
        foreach (var item in spritesData) {
            if (!atlasDict.ContainsKey(item.name)) {
                atlasDict.Add(item.name, item.sprite);
            }
        }
    }

    public void AddSprite(string name, Sprite sprite) {
        if (spritesData == null) {
            return;
        }

        SpriteData item = new SpriteData() { name = name, sprite = sprite };
        if (!spritesData.Contains(item)) {
            spritesData.Add(item);
        }
    }

    public Sprite GetSprite(string name) {
        Sprite result = null;
        this.atlasDict.TryGetValue(name, out result);
        return result;
    }
}
