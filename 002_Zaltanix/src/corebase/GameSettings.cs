using UnityEngine;

namespace zaltanix.corebase
{
	/// <summary>
	/// Build-wide settings asset: logging switch, app version and push sender id.
	/// </summary>
	public class GameSettings : ScriptableObject
	{
		public bool DISABLE_LOGS;
		public float APP_VERSION;
		public string GOOGLE_SENDER_ID;
	}
}
