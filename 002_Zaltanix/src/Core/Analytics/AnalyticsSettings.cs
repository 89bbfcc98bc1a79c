/*
 * Holds two inspector flags that gate analytics in the editor and in debug builds. In a release
 * player both getters return true whatever the flags hold.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Zaltanix.Core.Analytics
{
	/// <summary>
	/// Contains analytics configuration parameters that were accessed from Inspector.
	/// </summary>

	[CreateAssetMenu(fileName = "AnalyticsSettings", menuName = "Zaltanix/Analytics Settings")]
	public class AnalyticsSettings : ScriptableObject
	{
		[SerializeField]
		bool _analyticsInDevelopmentEnabled;

		[SerializeField]
		ObscuredBool _testPurchaseAnalyticsEnabled;

		public bool areAnalyticsEnabled{
			get{
				// Example: in the editor with the flag unchecked this returns false and every
				// provider skips sending. A release build returns true even with the flag
				// unchecked.
				if (Application.isEditor || Debug.isDebugBuild)
				{
					if (!_analyticsInDevelopmentEnabled)
					{
						return false;
					}
				}

				return true;
			}
		}

		public ObscuredBool areTestPurchaseAnalyticsEnabled{
			get{
				if (Application.isEditor || Debug.isDebugBuild)
				{
					if (!_testPurchaseAnalyticsEnabled)
					{
						return false;
					}
				}

				return true;
			}
		}

	}
}
