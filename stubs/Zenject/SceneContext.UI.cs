// Stand-in for Zenject's SceneContext (part): contract names. A scene loaded next to another (a menu
// scene) names the other's contract as its parent, and its container becomes a child of the other's.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
  public partial class SceneContext
  {
    public List<string> ContractNames = new List<string>();
    public List<string> ParentContractNames = new List<string>();

    DiContainer ParentContainer()
    {
      if (ParentContractNames.Count == 0) return ProjectContext.Instance.Container;
      var parent = FindObjectsOfType<SceneContext>()
        .FirstOrDefault(c => c != this && c.Container != null && c.ContractNames.Intersect(ParentContractNames).Any());
      if (parent == null)
        throw new ZenjectException("SceneContext on '" + name + "' found no loaded scene with contract " + string.Join(", ", ParentContractNames));
      return parent.Container;
    }
  }
}
