using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Core.Game.Bundles
{
    public class BundleRepositories
    {
        /// <summary>
        /// List of available bundles
        /// </summary>
        private Dictionary<string, BundleRepository> bundles = new Dictionary<string, BundleRepository>();

        /// <summary>
        /// The first config for a name wins. A duplicate name returns null and the existing
        /// repository is left unchanged.
        /// </summary>
        public BundleRepository CreateNewBundleRepositoryWithConfig(RepositoryConfig config)
        {
            if (!bundles.ContainsKey(config.bundleName))
            {
                BundleRepository bundleRepository = new BundleRepository(config);
                bundles.Add(config.bundleName, bundleRepository);
                return bundleRepository;
            }
            return null;
        }

        public bool IsRepositoryInitializated(string name)
        {
            if (!string.IsNullOrEmpty(name) && bundles.ContainsKey(name))
            {
                return bundles[name].Initialized;
            }
            return false;
        }

        /// <summary>
        /// Unload a bundle by bundle name
        /// </summary>
        /// <returns></returns>
        public bool UnloadRepository(string name)
        {
            // Removes the entry only. Its assets are not unloaded, so call
            // FreeBundleResourcesByName first if they must be released.
            return bundles.Remove(name);
        }

        /// <summary>
        /// Retrieves a pre-fetched and cached bundle object by name (returns null if the specified name can't be found).
        /// This returns the ASSET only. The object will have to be instanciated afterwards
        /// </summary>
        public GameObject GetResourceFromBundle(string bundleName, string resourceName)
        {
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                return bundles[bundleName].GetResourceByName(resourceName);
            }
            return null;
        }

        /// <summary>
        /// Retrieves a pre-fetched and cached bundle object by name (returns null if the specified name can't be found).
        /// This returns the ASSET only. The object will have to be instanciated afterwards
        /// </summary>
        public T GetResourceFromBundle<T>(string bundleName, string resourceName) where T : UnityEngine.Object
        {
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                return bundles[bundleName].GetResourceByType<T>(resourceName);
            }
            return null;
        }

        /// <summary>
        /// Retrieves an array of all the assets of the given type that are contained in a pre-fetched and cached bundle object by name (returns null if the specified name can't be found).
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public T[] GetResourcesFromBundle<T>(string bundleName) where T : UnityEngine.Object
        {
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                return bundles[bundleName].GetResourcesByType<T>();
            }
            return null;
        }

        /// <summary>
        /// Retrieves an array of GameObjects from a bundle, which in turn contains a T component
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bundleName"></param>
        /// <returns></returns>
        public List<GameObject> GetResourcesFromBundleWithComponent<T>(string bundleName) where T : UnityEngine.Object
        {
            // Unlike the other getters, this one requires a finished download and returns an empty
            // list rather than null.
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null && bundles[bundleName].Initialized)
            {
                GameObject[] gObjects = bundles[bundleName].GetResourcesByType<GameObject>();
                List<GameObject> objectsWithComponent = new List<GameObject>();
                for (int i = 0; i < gObjects.Length; i++)
                {
                    // Keeps only GameObjects that have a component of type T.
                    if (gObjects[i].GetComponent<T>() != null)
                    {
                        objectsWithComponent.Add(gObjects[i]);
                    }
                }
                return objectsWithComponent;
            }
            return new List<GameObject>();
        }

        /// <summary>
        /// Free Bundle resources when they are no longer needed
        /// </summary>
        public void FreeBundleResourcesByName(string bundleName)
        {
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                bundles[bundleName].FreeResources();
            }
        }

        public void FreeBundlesResources()
        {
            foreach (BundleRepository bundle in bundles.Values)
            {
                bundle.FreeResources();
            }
        }

        public float GetBundleProgress(string bundleName)
        {
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                return bundles[bundleName].Progress;
            }
            // Unknown bundles report 0, the same as a download that has not started.
            return 0;
        }
    }
}
