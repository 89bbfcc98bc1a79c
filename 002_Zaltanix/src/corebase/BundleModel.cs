using Newtonsoft.Json;
using UnityEngine;

namespace zaltanix.corebase
{
	/// <summary>
	/// Where an asset bundle of the catalog is downloaded from.
	/// </summary>
	public class BundleModel
	{
		[JsonProperty]
		public readonly string id;

		[JsonProperty]
		protected string url;

		/// <summary>
		/// The bundle's version hash as 32 hex digits.
		/// </summary>
		[JsonProperty]
		protected string hash;

		[JsonProperty]
		protected uint crc;

		public string URL { get { return url; } }

		public Hash128 HASH { get { return Hash128.Parse(hash); } }

		public uint CRC { get { return crc; } }
	}
}
