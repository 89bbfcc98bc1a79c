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
    /// <summary>Adds the colour library (its asset colours the resources and the characters' rarities; any other
    /// key gives the default) and the security installer to the project-wide installers.</summary>
    public static void Install(GameObject root, ProjectContext context)
    {
      var colors = ScriptableObject.CreateInstance<ColorLibrary>();
      colors.colors = new[]
      {
        Node("supplies", new Color(0.9f, 0.7f, 0.2f, 1)), Node("materials", new Color(0.6f, 0.4f, 0.2f, 1)), Node("gems", new Color(0.3f, 0.9f, 0.4f, 1)),
        Node("Common", new Color(0.8f, 0.8f, 0.8f, 1)), Node("Rare", new Color(0.2f, 0.5f, 1, 1)), Node("Epic", new Color(0.7f, 0.3f, 0.9f, 1)), Node("Legendary", new Color(1, 0.6f, 0, 1)),
      };
      var colorInstaller = root.AddComponent<DIColorLibraryInstaller>();
      colorInstaller.colorLibrary = colors;
      context.Installers.Add(colorInstaller);
      context.Installers.Add(root.AddComponent<DISecurityInstaller>());
    }

    static ColorLibrary.ColorLibraryNode Node(string key, Color color)
    {
      return new ColorLibrary.ColorLibraryNode { key = key, color = color };
    }
  }
}
