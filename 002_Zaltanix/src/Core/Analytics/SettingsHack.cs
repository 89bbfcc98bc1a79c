using UnityEngine;

namespace Zaltanix.Core.Analytics
{
	/// <summary>
	/// A scene object that, in the editor and development builds, replaces the analytics settings
	/// asset of DIAnalyticsControllerInstaller.
	/// </summary>
	public class SettingsHack : MonoBehaviour
	{
		public AnalyticsSettings analyticsSettings;
	}
}
