/*
 * Registers the UserController set in the scene, and its View under the id "localUserView", which
 * UserController itself injects. The View is read when the bindings are installed.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.corebase.user
{
	public class DIUserControllerInstaller : MonoInstaller<DIUserControllerInstaller>
	{
		public UserController userController;

		public override void InstallBindings()
		{
			Container.Bind<UserController>().FromInstance(userController).AsSingle();
			Container.Bind<UserView>().WithId("localUserView").FromInstance(userController.View).AsSingle();	
		}
	}
}
