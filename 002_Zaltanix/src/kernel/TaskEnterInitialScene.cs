/*
 * Looks up the scene whose id is the kernel settings' initial scene id, enters it through the
 * kernel, then completes.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel
{
	public class TaskEnterInitialScene : Task
	{
		[Inject]
		protected Kernel _kernel;

		protected override void DoStart()
		{
			int sceneId = _kernel.settings.initialSceneId;
			SceneModel sceneModel = _kernel.settings.GetSceneById(sceneId);

			_kernel.EnterScene(sceneModel);

			Complete();
		}
	}
}
