/*
 * Serves sprites from a preloaded Atlas and passes every other request down the chain; atlas
 * sprites are not released here.
 */
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.AssetsProviders {
    class FromAtlasProvider : AssetProvider {

        Atlas atlas;

        public FromAtlasProvider(AssetProvider next, Atlas atlas) : base(next)
        {
            this.atlas = atlas;
        }

        public override void Dispose()
        {
            
        }

        public override T ProvideResourceByName<T>(string name, bool closeBundle, CleanType type)
        {
            Sprite result = this.atlas.GetSprite(name);
            // A missing sprite, or a request for a type other than Sprite, goes to the next
            // provider.
            if (!(result is T))
            {
                return nextProvider.ProvideResourceByName<T>(name, closeBundle, type);
            }

            return result as T;
        }

        /// <summary>
        /// The atlas counts no references, so unloading is left to the next provider, or fails with
        /// false at the chain's end.
        /// </summary>
        public override bool UnloadResource(string name)
        {
            if (nextProvider == null)
            {
                return false;
            }

            return nextProvider.UnloadResource(name);
        }
    }
}
