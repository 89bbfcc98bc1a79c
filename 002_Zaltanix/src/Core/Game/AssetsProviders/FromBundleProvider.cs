/*
 * Loads assets from asset bundles downloaded by name, caches each opened bundle under the
 * lowercased resource name, and counts references so a bundle is unloaded when its count reaches
 * zero. The bundle id comes from PlayerPrefs keyed by that name and the download details from the
 * game model; a name with no id, or a failed download, goes to the next provider. Loads made with
 * ON_EXIT_SCENE are queued and released together when an ExitSceneEvent arrives on the bus. The
 * constructor subscribes to that event and Dispose unsubscribes.
 */
using Zaltanix.Core.Game.Kernel.Event;
using Zaltanix.Messaging;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace Zaltanix.Core.Game.AssetsProviders {
    class FromBundleProvider : AssetProvider {
        private IMessageBus bus;
        /// <summary>
        /// Keyed by lowercased resource name; each value's assetsCount is the number of loads not
        /// yet released.
        /// </summary>
        private Dictionary<string, BundleData> openedBundles = new Dictionary<string, BundleData>();
        /// <summary>
        /// Holds one entry per queued load, so a name loaded twice is listed twice and released
        /// twice.
        /// </summary>
        private List<string> toCleanOnExitSceneBundles = new List<string>();
        private zaltanix.corebase.IGameStaticModel gameModel;

        public FromBundleProvider(AssetProvider next, IMessageBus bus, zaltanix.corebase.IGameStaticModel gameModel) : base(next)
        {
            this.bus = bus;
            bus.Subscribe<ExitSceneEvent>(OnExitScene);
            this.gameModel = gameModel;
        }

        private void OnExitScene(IMessageBusEvent obj)
        {
            foreach (var assetName in toCleanOnExitSceneBundles)
            {
                // Two ON_EXIT_SCENE loads of a cached bundle leave its count at 2. This loop calls
                // UnloadResource twice, reaching 0, which unloads the bundle and its assets.
                UnloadResource(assetName);
            }
            toCleanOnExitSceneBundles.Clear();
        }

        public override T ProvideResourceByName<T>(string resourceName, bool closeBundle, CleanType cleanType)
        {
            // Lookups use the lowercased name, while a miss passes the original name to the next
            // provider.
            string resourceClean = resourceName.ToLower();
            var asset = TryResolveResource<T>(resourceClean, closeBundle);

            if (asset == null && nextProvider != null)
            {
                return nextProvider.ProvideResourceByName<T>(resourceName, closeBundle, cleanType);
            }
            //el contador de referencias esta implementado para manejar recursos globales en toda la app
            //Se debe preguntar por el tipo de limpiez que se desea al bundle qie esta trabajando.
            if (cleanType == CleanType.ON_EXIT_SCENE)
            {
                toCleanOnExitSceneBundles.Add(resourceClean);
            }

            return asset;
        }

        private T TryResolveResource<T>(string resourceName, bool closeBundle) where T : Object
        {
            T resource;

            if (openedBundles.ContainsKey(resourceName))
            {
                var openBundle = openedBundles[resourceName];
                // A cached bundle's count rises only for an asset loaded from it.
                resource = openBundle.bundle.LoadAsset<T>(resourceName);
                if (resource != null)
                {
                    openBundle.assetsCount++;
                }
            }
            else
            {
                BundleData bundle = OpenBundle(resourceName);

                if (bundle == null)
                {
                    return null;
                }

                resource = bundle.bundle.LoadAsset<T>(resourceName);
                if (resource != null)
                {
                    // Unload(false) frees the bundle but keeps the loaded asset; the bundle is not
                    // cached, so the next request downloads it again.
                    if (closeBundle)
                    {
                        bundle.bundle.Unload(false);
                    }
                    else
                    {
                        bundle.assetsCount++;
                        openedBundles.Add(resourceName, bundle);
                    }
                }
                else if (bundle.assetsCount == 0)
                {
                    // Nothing to load from it, and no one holds it: it is let go.
                    bundle.bundle.Unload(false);
                }
            }

            return resource;
        }

        private BundleData OpenBundle(string name)
        {
            BundleData result = null;
            AssetBundle assetBundle = null;
            // PlayerPrefs maps the lowercased resource name to a bundle id; an absent key gives an
            // empty string and no bundle.
            var bundleId = PlayerPrefs.GetString(name, string.Empty);

            if (openedBundles.ContainsKey(bundleId))
            {
                return openedBundles[bundleId];
            }

            if (!bundleId.Equals(string.Empty))
            {
                var model = gameModel.GetBundleModel(bundleId);
                var webRequest = UnityWebRequest.GetAssetBundle(model.URL, model.HASH, model.CRC);
                var response = webRequest.Send();

                // The loop spins until the request is done, so this call blocks the calling thread
                // for the whole download.
                while (response.isDone == false)
                {
                }

                assetBundle = ((DownloadHandlerAssetBundle)webRequest.downloadHandler).assetBundle;
                webRequest.Dispose();
                // A failed download gives no bundle, so the request goes on to the next provider.
                if (assetBundle != null)
                {
                    result = new BundleData() { bundle = assetBundle, assetsCount = 0 };
                }
            }

            return result;
        }

        public override bool UnloadResource(string name)
        {
            name = name.ToLower();

            // Instances keep their source's name plus "(Clone)": "Slime_Blue(Clone)" becomes
            // "slime_blue(clone)" and then "slime_blue", the key of its bundle.
            if (name.Contains("(clone)"))
            {
                name = name.Substring(0, name.IndexOf("(clone)"));
            }

            if (!openedBundles.ContainsKey(name))
            {
                if (nextProvider == null)
                {
                    return false;
                }

                return nextProvider.UnloadResource(name);
            }

            var bundle = openedBundles[name];
            bundle.assetsCount--;

            if (bundle.assetsCount <= 0)
            {
                // Unload(true) also destroys assets loaded from the bundle, including ones still
                // in use.
                bundle.bundle.Unload(true);
                openedBundles.Remove(name);
            }

            return true;
        }

        public override void Dispose()
        {
            foreach (var bundle in openedBundles.Values)
            {
                bundle.bundle.Unload(true);
            }
            bus.UnSubscribe<ExitSceneEvent>(OnExitScene);
            this.openedBundles.Clear();
            this.openedBundles = null;
        }

        class BundleData
        {
            public AssetBundle bundle;
            public int assetsCount;
        }
    }
}
