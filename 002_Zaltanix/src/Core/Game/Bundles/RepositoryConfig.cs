/*
 * Settings for one bundle download: the host MonoBehaviour for the coroutine, the URL, the cache
 * hash, the CRC and the error callback.
 */
using UnityEngine;
using System;

namespace Zaltanix.Core.Game.Bundles
{
    public class RepositoryConfig
    {
        public MonoBehaviour monoB;
        public string bundleName;
        public string url;
        public Hash128 hash;
        public uint version;
        public uint crc;
        public Action<object> taskOnError;
    }
}
