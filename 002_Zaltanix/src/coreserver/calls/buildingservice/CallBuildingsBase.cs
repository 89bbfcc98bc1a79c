/*
 * Base for building-service calls. It injects the local player's model, the dynamic data and the
 * server settings. Time and Id are write-only properties that add request parameters and are
 * excluded from JSON.
 */
using UnityEngine;
using Zenject;
using Newtonsoft.Json;

using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.buildingservice
{
	/// <summary>
	/// Building service base class
	/// </summary>
    public class CallBuildingsBase : CallBase
    {
		[Inject(Id = "localplayer")]
		public UserModel player;
		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;
		[Inject]
		public CoreServerSettings serverSettings;

		[JsonIgnore]
		public int Time
		{
			// The number goes in as text: Time = 30 adds "Time" with the value "30".
			set { AddParameter("Time", value.ToString()); }
		}

		[JsonIgnore]
		public string Id
		{
			set { AddParameter("Id", value); }
		}

        public string buildingId;

		/* Constructor and destructor */
		public CallBuildingsBase() : base()
		{

		}
    }
}
