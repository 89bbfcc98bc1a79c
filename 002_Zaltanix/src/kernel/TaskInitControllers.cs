using zaltanix.taskmanager;
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.kernel
{
	/// <summary>
	/// Completes at once; the injected fields are not used in DoStart.
	/// </summary>
	public class TaskInitControllers : Task
	{
		[Inject]
		private UserController userController;

		[Inject(Id = "localplayer")]
		private UserModel player;

		[Inject(Id = "MainContainer")]
		private DiContainer container;

		protected override void DoStart()
		{
			Complete();
		}
	}
}
