using UnityEngine;
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.video
{
	public class TaskPreloadVideoAd : Task
	{
		[Inject]
		private VideoAdSystem _videoAdSystem;

		protected override void DoStart()
		{
			_videoAdSystem.PreloadVideo(OnAdReceived);
		}

		private void OnAdReceived(bool success)
		{
			// Completes whether or not an ad was received, also when the daily cap is reached.
			Complete();
		}
	}
}
