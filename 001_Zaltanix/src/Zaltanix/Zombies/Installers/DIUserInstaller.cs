/*
 * Registers one user model with the Zenject container, reachable through its own type and the
 * corebase base type, with or without the "localplayer" id, plus factories for UserModel and
 * CallClaimFreeBuilder.
 */
using Zaltanix.Assets.Zaltanix.Zombies.Calls.Sales;
using Zaltanix.Zombies.Model.User;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class DIUserInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<UserModel>().WithId("localplayer").AsSingle();
            Container.Bind<UserModel>().AsSingle();
            // FromResolve looks up an existing UserModel binding rather than constructing another
            // object.
            Container.Bind<zaltanix.corebase.user.UserModel>().WithId("localplayer").To<UserModel>().FromResolve();
            Container.Bind<zaltanix.corebase.user.UserModel>().To<UserModel>().FromResolve();
            // The factory makes a new UserModel on each Create call, apart from the single bound
            // instance.
            Container.BindFactory<UserModel, UserModel.Factory>();

            Container.BindFactory<CallClaimFreeBuilder, CallClaimFreeBuilder.Factory>();
        }
    }
}
