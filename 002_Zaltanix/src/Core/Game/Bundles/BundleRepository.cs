/*
 * Downloads one asset bundle described by a RepositoryConfig and serves assets from it.
 * InitializeRepositoryTask runs DownloadBundle as a coroutine task on the config's MonoBehaviour.
 * Only a successful download clears the error flag that Initialized reports. FreeResources unloads
 * the bundle and makes the repository read as uninitialized again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System;

using Zaltanix.Kernel.Tasking;

namespace Zaltanix.Core.Game.Bundles
{
    public class BundleRepository
    {
        private RepositoryConfig config;

        private UnityWebRequest www;
        private AssetBundle assetBundle;

        /// <summary>
        /// Starts true, so Initialized is false before and during the download.
        /// </summary>
        private bool error = true;

        public BundleRepository(RepositoryConfig config)
        {
            this.config = config;
        }

        public string Name
        {
            get { return config.bundleName != null ? config.bundleName : string.Empty; }
        }

        public uint Version
        {
            get { return config.version; }
        }

        public bool Initialized
        {
            get { return !error; }
        }

        public Promise InitializeRepositoryTask()
        {
            // The config's error callback is handed to the coroutine as its taskOnError argument.
            Promise promise = MicroTaskFactory.CreateCoroutineMicroTask(config.monoB, DownloadBundle, config.taskOnError);
            return promise;

        }

        public IEnumerator DownloadBundle(Action<object> taskOnError)
        {
            //is cache ready?
            while (!Caching.ready)
            {
                yield return null;
            }

            www = UnityWebRequest.GetAssetBundle(config.url, config.hash, config.crc);

            yield return www.Send();

            // On error the flag stays true and the callback gets an exception that names the URL.
            if (www.error != null)
            {
                error = true;
                taskOnError(new Exception("WWW download had an error:" + www.error + " (url:" + config.url + ")"));
            }
            else
            {
                error = false;
                assetBundle = (www.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
            }
            // The request is disposed on both outcomes. Clearing www makes Progress fall back to
            // 0.
            www.Dispose();
            www = null;
        }

        public string[] GetAssetNames()
        {
            return assetBundle.GetAllAssetNames();
        }

        public GameObject GetResourceByName(string name)
        {
            if (assetBundle.Contains(name))
            {
                // Returns null when the asset is not a GameObject.
                return assetBundle.LoadAsset(name) as GameObject;
            }
            return null;
        }

        public T GetResourceByType<T>(string name) where T : UnityEngine.Object
        {
            if (assetBundle.Contains(name))
            {
                return assetBundle.LoadAsset<T>(name);
            }
            return null;
        }

        public T[] GetResourcesByType<T>() where T : UnityEngine.Object
        {
            // This accessor alone checks for a loaded bundle and returns null when there is none.
            if (assetBundle != null)
            {
                return assetBundle.LoadAllAssets<T>();
            }
            return null;
        }

        public void FreeResources()
        {
            if (assetBundle != null)
            {
                assetBundle.Unload(false);
                // The repository reads as uninitialized again, as its bundle is gone.
                error = true;
            }
        }

        public float Progress
        {
            get
            {
                // Reports progress only while a request exists, and 0 before and after the
                // download.
                if (www != null)
                {
                    return www.downloadProgress;
                }
                return 0;
            }
        }
    }
}
