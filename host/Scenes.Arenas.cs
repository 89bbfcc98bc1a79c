// The arenas' part of the scenes: the tutorial system of the whole game; in the main scene, the
// enemy system that finds the arena's opponents.
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Zaltanix.Zombies.Installers;

namespace Zaltanix.Host
{
  public static class ArenasScenes
  {
    /// <summary>The project-wide installers: the tutorial system.</summary>
    public static IEnumerable<MonoInstaller> Installers(GameObject root)
    {
      return new MonoInstaller[] { root.AddComponent<DITutorialSystemInstaller>() };
    }
      public static void AddToMain(SceneContext context)
    {
      context.Installers.Add(context.gameObject.AddComponent<DIEnemiesSystemInstaller>());
    }
  }
}
