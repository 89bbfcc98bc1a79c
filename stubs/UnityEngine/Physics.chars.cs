// Stand-in for UnityEngine's Physics.OverlapSphere: the enabled colliders on the mask whose box comes
// within the radius of a point (a unit's sight).
using System;
using System.Linq;

namespace UnityEngine
{
  public static partial class Physics
  {
    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
    {
      return Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && DistanceToBox(c.bounds, position) <= radius).ToArray();
    }

    static float DistanceToBox(Bounds box, Vector3 point)
    {
      Vector3 min = box.min, max = box.max;
      var closest = new Vector3(Math.Max(min.x, Math.Min(point.x, max.x)), Math.Max(min.y, Math.Min(point.y, max.y)), Math.Max(min.z, Math.Min(point.z, max.z)));
      return (closest - point).magnitude;
    }
  }
}
