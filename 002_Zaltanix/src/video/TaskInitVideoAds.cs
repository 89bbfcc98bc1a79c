/*
 * Task that initializes the injected ad system and completes at once.
 */
using UnityEngine;
using Zenject;
using zaltanix.taskmanager;

namespace zaltanix.video
{
	public class TaskInitVideoAds : Task
	{
		[Inject]
		private VideoAdSystem _videoAdSystem;

		protected override void DoStart()
		{
			_videoAdSystem.Initialize();

			Complete();
		}
	}
}
