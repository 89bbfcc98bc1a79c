using zaltanix.taskmanager;
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.kernel
{
	/// <summary>
	/// Initializes the user controller and shows the local player's user model on its view, then
	/// completes.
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
			userController.Initialize();
			userController.View.UpdateView(player);
			Complete();
		}
	}
}
