/*
 * Registers one TutorialSystem shared under its own type and each interface it implements, plus a
 * factory that creates CallCompleteTutorial objects on demand.
 */
using Zaltanix.Zombies.Calls.Tutorial;
using Zaltanix.Zombies.Systems.Tutorial;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class DITutorialSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            this.Container.BindAllInterfacesAndSelf<TutorialSystem>().To<TutorialSystem>().AsSingle();
            this.Container.BindFactory<CallCompleteTutorial, CallCompleteTutorial.Factory>();
        }
    }
}
