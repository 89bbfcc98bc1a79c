// The buildings part of the ProjectContext: the shared buildings controller and system, and the
// dispatcher that keeps the controller's clock on the server time.
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Game.Installers;
using zaltanix.buildings;
using Zenject;

namespace Zaltanix.Host
{
  public static class BuildingsScenes
  {
    public static IEnumerable<MonoInstaller> Installers(GameObject root)
    {
      return new MonoInstaller[] { root.AddComponent<DIBuildingInstaller>(), root.AddComponent<DIBuildingsEventsDispatcher>() };
    }
  }
}
