/*
 * Asset holding separate game ids for Android and iOS; gameId returns the Android id on Android
 * and the iOS id on any other platform, including the editor.
 */
using UnityEngine;

namespace zaltanix.video
{
	[CreateAssetMenu(fileName = "SuperSonicSettings", menuName = "Zaltanix/SuperSonic Settings")]
	public class SuperSonicSettings : ScriptableObject
	{
		[SerializeField]
		private string androidGameId;

		[SerializeField]
		private string iosGameId;

		public string gameId
		{
			get
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					return androidGameId;
				}
				else
				{
					return iosGameId;
				}
			}
		}
	}
}
