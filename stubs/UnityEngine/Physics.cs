// Stand-in for UnityEngine's physics: colliders as axis-aligned boxes (rotation is ignored), ray casts
// against them, trigger messages (OnTriggerEnter/Stay/Exit) between overlapping colliders each frame,
// and the project's layers by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public partial class Collider : Component
  {
    bool _enabled = true;
    public bool enabled { get { return _enabled; } set { _enabled = value; } }
    public bool isTrigger { get; set; }
    /// <summary>
    /// Any collider but a BoxCollider is a point at its object's position in this stub, while Unity
    /// gives the world-space box around the collider's actual shape.
    /// </summary>
    public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
  }

  public partial class BoxCollider : Collider
  {
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;
    public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
  }

  public partial class Rigidbody : Component
  {
    public bool isKinematic { get; set; }
    /// <summary>
    /// useGravity starts false in this stub, while a new Unity Rigidbody starts with it true.
    /// </summary>
    public bool useGravity { get; set; }
    public Vector3 velocity { get; set; }
  }

  [Serializable]
  public partial struct Bounds
  {
    public Vector3 center, size;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)); }
    public Vector3 extents { get { return size * 0.5f; } }
    public Vector3 min { get { return center - extents; } }
    public Vector3 max { get { return center + extents; } }
    public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
    public bool Intersects(Bounds o) { return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z; }

    /// <summary>Distance along the ray to the box, when the ray meets it.</summary>
    public bool IntersectRay(Ray ray, out float distance)
    {
      float near = float.NegativeInfinity, far = float.PositiveInfinity;
      for (int i = 0; i < 3; i++)
      {
        float o = ray.origin[i], d = ray.direction[i], lo = min[i], hi = max[i];
        if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) { distance = 0; return false; } continue; }
        float t1 = (lo - o) / d, t2 = (hi - o) / d;
        near = Math.Max(near, Math.Min(t1, t2));
        far = Math.Min(far, Math.Max(t1, t2));
      }
      distance = Math.Max(0, near);
      return far >= Math.Max(0, near);
    }
  }

  public partial struct Ray
  {
    public Vector3 origin;
    Vector3 _direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }
    public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
    public Vector3 GetPoint(float distance) { return origin + _direction * distance; }
  }

  public partial struct RaycastHit
  {
    public Collider collider { get; internal set; }
    public Transform transform { get { return collider != null ? collider.transform : null; } }
    public Vector3 point { get; internal set; }
    public float distance { get; internal set; }
  }

  public partial struct RaycastHit2D
  {
    public Collider2D collider { get; internal set; }
    public Transform transform { get { return collider != null ? collider.transform : null; } }
    public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
  }

  public partial class Collider2D : Component { }

  public static partial class Physics2D
  {
    /// <summary>2D colliders are not simulated: a ray meets none.</summary>
    public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask) { return new RaycastHit2D(); }
  }

  public partial struct LayerMask
  {
    static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
    /// <summary>A layer the project names gets the next free number, as the project's layer table would.</summary>
    public static int NameToLayer(string layerName)
    {
      // An unknown name gets a new layer here, where Unity returns -1; because the list is padded
      // to 8 entries first, as Unity's user layers start at 8, the first new name gets 8 and the
      // next 9.
      int i = layers.IndexOf(layerName);
      if (i >= 0) return i;
      while (layers.Count < 8) layers.Add("");
      layers.Add(layerName);
      return layers.Count - 1;
    }
    public static string LayerToName(int layer) { return layer >= 0 && layer < layers.Count ? layers[layer] : ""; }
    public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) m |= 1 << NameToLayer(n); return m; }
  }

  public static partial class Physics
  {
    public const int DefaultRaycastLayers = ~(1 << 2);
    static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

    internal static IEnumerable<Collider> Live()
    {
      return UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.enabled);
    }

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
      return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
    }

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
      hitInfo = new RaycastHit();
      float best = maxDistance;
      bool found = false;
      foreach (var c in Live())
      {
        float d;
        if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.bounds.IntersectRay(ray, out d) || d > best) continue;
        best = d;
        found = true;
        hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
      }
      return found;
    }

    /// <summary>Sends the trigger messages of this frame to both objects of each pair where one is a trigger.</summary>
    internal static void Simulate()
    {
      var live = Live().ToList();
      var now = new HashSet<KeyValuePair<Collider, Collider>>();
      for (int i = 0; i < live.Count; i++)
        for (int j = i + 1; j < live.Count; j++)
        {
          var a = live[i]; var b = live[j];
          // Unity sends trigger messages only when one of the two objects has a Rigidbody; this
          // stub needs none, and it skips two colliders on one object.
          if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
            now.Add(new KeyValuePair<Collider, Collider>(a, b));
        }
      foreach (var p in now) Tell(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
      foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
        if (p.Key != null && p.Value != null) Tell(p, "OnTriggerExit");
      touching = now;
    }

    static void Tell(KeyValuePair<Collider, Collider> pair, string message)
    {
      foreach (var mb in pair.Key.gameObject.GetComponents<MonoBehaviour>()) if (mb.enabled) Engine.Call(mb, message, pair.Value);
      foreach (var mb in pair.Value.gameObject.GetComponents<MonoBehaviour>()) if (mb.enabled) Engine.Call(mb, message, pair.Key);
    }
  }

  public partial class Camera : Behaviour
  {
    public static Camera main { get { return UnityEngine.Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
    public bool orthographic { get; set; }
    public float orthographicSize { get; set; } = 5f;
    public float fieldOfView { get; set; } = 60f;

    /// <summary>A ray from the camera through a screen point, straight ahead with the point's offset
    /// from the screen's centre in world units (an orthographic view).</summary>
    public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), transform.forward); }
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
      // The view is always treated as orthographic, with orthographicSize as half the screen's
      // height in world units; orthographic and fieldOfView are never read, while Unity projects
      // in perspective when orthographic is false.
      float unit = 2 * orthographicSize / Screen.height;
      return transform.position + transform.right * ((position.x - Screen.width / 2f) * unit) + transform.up * ((position.y - Screen.height / 2f) * unit) + transform.forward * position.z;
    }
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
      float unit = 2 * orthographicSize / Screen.height;
      var d = position - transform.position;
      return new Vector3(Vector3.Dot(d, transform.right) / unit + Screen.width / 2f, Vector3.Dot(d, transform.up) / unit + Screen.height / 2f, Vector3.Dot(d, transform.forward));
    }
    public Vector3 WorldToViewportPoint(Vector3 position)
    {
      var s = WorldToScreenPoint(position);
      return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
    }
  }
}
