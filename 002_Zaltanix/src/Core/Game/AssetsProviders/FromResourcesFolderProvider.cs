/*
 * Loads assets from Unity's Resources folder and asks the next provider on a miss. It keeps no
 * record of loads, so unloading is only forwarded, returning false at the chain's end.
 */
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.AssetsProviders {

    class FromResourcesFolderProvider : AssetProvider {

        public FromResourcesFolderProvider(AssetProvider next) : base(next)
        {

        }

        public override void Dispose()
        {
        }

        public override T ProvideResourceByName<T>(string name, bool closeBundle, CleanType type)
        {
            // Resources.Load returns null for a missing path or a type mismatch.
            T prefab = Resources.Load<T>(name); 
            if (prefab == null && nextProvider != null)
            {
                return nextProvider.ProvideResourceByName<T>(name, closeBundle, type);
            }

            return prefab;
        }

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
