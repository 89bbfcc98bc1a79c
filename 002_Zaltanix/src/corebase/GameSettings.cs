using UnityEngine;

namespace zaltanix.corebase
{
	/// <summary>
	/// Build-wide settings asset: logging switch, app version, push sender id, and whether
	/// quests skip rebuilding their warehouses after each call.
	/// </summary>
	public class GameSettings : ScriptableObject
	{
		public bool DISABLE_LOGS;
		public float APP_VERSION;
		public string GOOGLE_SENDER_ID;
		public bool DISABLE_REBUILD_WAREHOUSES_IN_QUESTS;
	}
}
