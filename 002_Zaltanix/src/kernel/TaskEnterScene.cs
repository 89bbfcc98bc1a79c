/*
 * Enters a scene through the kernel, then completes in the same call; it is looked up by sceneName
 * when that is non-empty and otherwise by sceneId.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel
{
	public class TaskEnterScene : Task
	{
		public int sceneId;
		public string sceneName;

		[Inject]
		protected Kernel _kernel;

		protected override void DoStart()
		{
			SceneModel sceneModel = null;
			if (!string.IsNullOrEmpty(sceneName))
			{
				sceneModel = _kernel.settings.GetSceneByName(sceneName);
			}
			else
			{
				sceneModel = _kernel.settings.GetSceneById(sceneId);
			}

			_kernel.EnterScene(sceneModel);

			Complete();
		}
	}
}
