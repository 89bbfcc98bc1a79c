// Stand-in for UnityEngine: Object.Instantiate. A clone copies the hierarchy and its components' serialized
// fields (public or [SerializeField]); references into the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  /// <summary>
  /// Copies a ScriptableObject by its serialized fields, or a GameObject hierarchy with its
  /// components, recording each original against its copy so that references inside the hierarchy
  /// are redirected to the copies. Components are woken only after all fields are copied, and when
  /// an outer builder is collecting components, their Awake waits for that builder; Unity wakes
  /// active clones before Instantiate returns. Dictionary and delegate fields that are public or
  /// [SerializeField] are also carried over, either by reference or retargeted, although Unity does
  /// not serialize either kind.
  /// </summary>
  internal static class Cloner
  {
    internal static Transform TransformOf(Object o)
    {
      if (o is GameObject) return ((GameObject)o).transform;
      if (o is Component) return ((Component)o).transform;
      return null;
    }

    internal static Object Clone(Object original, Transform parent)
    {
      if (original is ScriptableObject)
      {
        var copy = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
        CopyFields(original, copy, new Dictionary<object, object>());
        copy.name = original.name + "(Clone)";
        return copy;
      }
      var comp = original as Component;
      var go = comp != null ? comp.gameObject : (GameObject)original;
      var map = new Dictionary<object, object>();
      var previousDeferred = Engine.deferred;
      var made = new List<Component>();
      Engine.deferred = made;
      GameObject cloneRoot;
      try
      {
        cloneRoot = CopyHierarchy(go, map);
        cloneRoot.name = go.name + "(Clone)";
        foreach (var pair in map.ToList())
          if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
        if (parent != null) cloneRoot.transform.SetParent(parent, false);
      }
      finally { Engine.deferred = previousDeferred; }
      if (previousDeferred != null) previousDeferred.AddRange(made); else Engine.WakeAll(made);
      return comp != null ? (Object)map[comp] : cloneRoot;
    }

    static GameObject CopyHierarchy(GameObject src, Dictionary<object, object> map)
    {
      var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
      map[src] = dst;
      map[src.transform] = dst.transform;
      dst.layer = src.layer;
      dst.tag = src.tag;
      dst.SetActive(src.activeSelf);
      dst.transform.localPosition = src.transform.localPosition;
      dst.transform.localRotation = src.transform.localRotation;
      dst.transform.localScale = src.transform.localScale;
      var rs = src.transform as RectTransform;
      if (rs != null)
      {
        var rd = (RectTransform)dst.transform;
        rd.sizeDelta = rs.sizeDelta; rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax; rd.pivot = rs.pivot;
      }
      foreach (var c in src.components)
      {
        if (c is Transform) continue;
        var copy = dst.AddComponent(c.GetType());
        if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
        map[c] = copy;
      }
      foreach (var child in src.transform.children)
      {
        var cc = CopyHierarchy(child.gameObject, map);
        cc.transform.SetParent(dst.transform, false);
      }
      return dst;
    }

    static bool Serialized(FieldInfo f)
    {
      if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
      if (f.IsPublic) return true;
      return f.GetCustomAttributes(typeof(SerializeField), true).Length > 0;
    }

    static void CopyFields(object src, object dst, Dictionary<object, object> map)
    {
      for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
          if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
    }

    static object CopyValue(object v, Dictionary<object, object> map)
    {
      if (v == null) return null;
      object mapped;
      if (map.TryGetValue(v, out mapped)) return mapped;
      var d = v as Delegate;
      if (d != null && d.Target != null && map.TryGetValue(d.Target, out mapped)) return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
      if (v is Object || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
      var type = v.GetType();
      if (type.IsArray)
      {
        var a = (Array)v;
        var copy = Array.CreateInstance(type.GetElementType(), a.Length);
        for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
        return copy;
      }
      if (v is IList && type.IsGenericType)
      {
        var copy = (IList)Activator.CreateInstance(type);
        foreach (var e in (IList)v) copy.Add(CopyValue(e, map));
        return copy;
      }
      if (type.IsSerializable && !type.IsValueType && !(v is IDictionary) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
      {
        var copy = Activator.CreateInstance(type, true);
        map[v] = copy;
        CopyFields(v, copy, map);
        return copy;
      }
      return v;
    }
  }
}
