// The characters' part of the scenes: the character installer in the ProjectContext.
using UnityEngine;
using Zenject;
using zaltanix.game;

namespace Zaltanix.Host
{
  public static class CharactersScenes
  {
    /// <summary>The character model, its factory and warehouse, and the character system, for the whole run.</summary>
    public static void Install(GameObject root, ProjectContext context)
    {
      context.Installers.Add(root.AddComponent<DICharacterInstaller>());
    }
  }
}
