/*
 * Binds BuildingsEventsDispatcher to Zenject as itself, as IInitializable and as ITickable, so the
 * container runs its initialize hook and per-frame tick.
 */
using UnityEngine;

using zaltanix.buildings;
using zaltanix.characters;

using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIBuildingsEventsDispatcher : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<BuildingsEventsDispatcher>().AsSingle();
            Container.Bind<IInitializable>().To<BuildingsEventsDispatcher>().AsSingle();
            Container.Bind<ITickable>().To<BuildingsEventsDispatcher>().AsSingle();
        }
    }
}
