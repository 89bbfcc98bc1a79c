// The core libraries' part of the ProjectContext: the installers the game keeps there for the whole run.
using UnityEngine;
using Zenject;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Game.Installers;
using zaltanix.security;

namespace Zaltanix.Host
{
  public static class CoreLibsScenes
  {
    /// <summary>Adds the colour library (its asset holds no colours: every key gives the default) and the
    /// security installer to the project-wide installers.</summary>
    public static void Install(GameObject root, ProjectContext context)
    {
      var colors = ScriptableObject.CreateInstance<ColorLibrary>();
      colors.colors = new ColorLibrary.ColorLibraryNode[0];
      var colorInstaller = root.AddComponent<DIColorLibraryInstaller>();
      colorInstaller.colorLibrary = colors;
      context.Installers.Add(colorInstaller);
      context.Installers.Add(root.AddComponent<DISecurityInstaller>());
    }
  }
}
