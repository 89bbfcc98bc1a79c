using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours
{
    /// <summary>
    /// A path of points a behaviour tree and its tasks share (a unit's patrol points).
    /// </summary>
    public class SharedPath : SharedVariable<List<Vector3>>
    {
        public static implicit operator SharedPath(List<Vector3> value)
        {
            return new SharedPath { Value = value };
        }
    }
}
