// Stand-in for UnityEngine (the engine that hosts the game): a plain scene graph. Objects, game objects,
// components and their lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy) as Unity orders them.
// Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
  public partial class Object
  {
    private string _name;
    internal bool destroyed;
    static int s_nextId;
    private readonly int _instanceId = ++s_nextId;

    public virtual string name { get { return _name; } set { _name = value; } }
    public HideFlags hideFlags { get; set; }
    public int GetInstanceID() { return _instanceId; }

    public override string ToString() { return name + " (" + GetType().Name + ")"; }
    public override int GetHashCode() { return _instanceId; }
    public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

    public static bool operator ==(Object a, Object b)
    {
      bool aNull = ReferenceEquals(a, null) || a.destroyed;
      bool bNull = ReferenceEquals(b, null) || b.destroyed;
      if (aNull || bNull) return aNull && bNull;
      return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public static implicit operator bool(Object o) { return o != null; }

    public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
    public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent); }
    /// <summary>
    /// worldPositionStays is ignored here, as in the generic overload, so true and false give the
    /// same result, unlike Unity, where false keeps the local pose under the parent and true keeps
    /// the world pose.
    /// </summary>
    public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Cloner.Clone(original, parent); }
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
      var clone = Cloner.Clone(original, null);
      var t = Cloner.TransformOf(clone);
      if (t != null) { t.position = position; t.rotation = rotation; }
      return clone;
    }
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
    {
      var clone = Cloner.Clone(original, parent);
      var t = Cloner.TransformOf(clone);
      if (t != null) { t.position = position; t.rotation = rotation; }
      return clone;
    }
    public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
    public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent); }
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

    /// <summary>Destroyed at the end of the frame, as in Unity.</summary>
    public static void Destroy(Object obj) { if (obj != null) Engine.pendingDestroy.Add(obj); }
    public static void Destroy(Object obj, float delay) { if (obj != null) Engine.DestroyLater(obj, delay); }
    public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
    public static void DestroyObject(Object obj) { Destroy(obj); }

    public static void DontDestroyOnLoad(Object target)
    {
      GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
      if (go == null) return;
      // A child is handled by moving its whole root here, unlike Unity, which only accepts root
      // objects and leaves a child in its scene with a warning.
      go = go.transform.root.gameObject;
      go.MoveToScene(SceneManager.dontDestroyScene);
    }

    public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
    public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
    public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    public static Object[] FindObjectsOfType(Type type)
    {
      var found = new List<Object>();
      foreach (var go in SceneManager.AllLiveRoots())
        foreach (var child in go.transform.SelfAndDescendants())
        {
          if (!child.gameObject.activeInHierarchy) continue;
          if (type.IsInstanceOfType(child.gameObject)) found.Add(child.gameObject);
          foreach (var c in child.gameObject.components)
            if (type.IsInstanceOfType(c)) found.Add(c);
        }
      return found.ToArray();
    }
  }

  public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }

  public partial class ScriptableObject : Object
  {
    public static T CreateInstance<T>() where T : ScriptableObject
    {
      var so = (T)Activator.CreateInstance(typeof(T), true);
      so.name = typeof(T).Name;
      Engine.Send(so, "Awake");
      Engine.Send(so, "OnEnable");
      return so;
    }
    public static ScriptableObject CreateInstance(Type type)
    {
      var so = (ScriptableObject)Activator.CreateInstance(type, true);
      so.name = type.Name;
      Engine.Send(so, "Awake");
      Engine.Send(so, "OnEnable");
      return so;
    }
  }

  public partial class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    internal SceneData sceneData;
    internal bool isAsset;
    private bool _activeSelf = true;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, new Type[0]) { }
    public GameObject(string name, params Type[] components)
    {
      this.name = name;
      var t = new RectTransformHolder().Create(this, components.Any(c => typeof(RectTransform).IsAssignableFrom(c)));
      this.components.Add(t);
      sceneData = SceneManager.creationScene;
      sceneData.roots.Add(this);
      foreach (var c in components)
        if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
    }

    public Transform transform { get { return (Transform)components[0]; } }
    public GameObject gameObject { get { return this; } }
    public int layer { get; set; }
    public string tag { get; set; } = "Untagged";
    public bool isStatic { get; set; }
    public bool activeSelf { get { return _activeSelf; } }
    public bool activeInHierarchy
    {
      get { return !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }
    internal bool IsAsset { get { return transform.root.gameObject.isAsset; } }
    public Scene scene { get { return new Scene(transform.root.gameObject.sceneData); } }

    public bool CompareTag(string t) { return tag == t; }

    public void SetActive(bool value)
    {
      if (_activeSelf == value) return;
      bool was = activeInHierarchy;
      _activeSelf = value;
      bool now = activeInHierarchy;
      if (was != now) Engine.ActiveChanged(this, now);
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
    public Component AddComponent(Type type)
    {
      var c = (Component)Activator.CreateInstance(type, true);
      c.gameObject = this;
      c.name = name;
      components.Add(c);
      Engine.Added(c);
      return c;
    }

    public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
    public Component GetComponent(Type type)
    {
      foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
      return null;
    }
    public Component GetComponent(string type)
    {
      foreach (var c in components) if (c.GetType().Name == type && !c.destroyed) return c;
      return null;
    }
    public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
    public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
    public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
    public T GetComponentInChildren<T>(bool includeInactive) { return transform.GetComponentInChildren<T>(includeInactive); }
    public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(false); }
    public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(includeInactive); }
    public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

    public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
    public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
    public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
    public void SendMessage(string methodName, object value, SendMessageOptions options)
    {
      bool received = false;
      foreach (var c in components.ToArray())
        if (c is MonoBehaviour && !c.destroyed) received |= Engine.Call(c, methodName, value);
      if (!received && options == SendMessageOptions.RequireReceiver)
        Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }
    public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
      // options is ignored and receivers are never required, so no error is logged when no object
      // responds, unlike Unity with RequireReceiver.
      foreach (var t in transform.SelfAndDescendants().ToList()) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Finds an active object by name, or by a path such as "Parent/Child".</summary>
    public static GameObject Find(string name)
    {
      if (string.IsNullOrEmpty(name)) return null;
      // Trimming a leading slash means "/Name" matches an object at any depth here, unlike Unity,
      // where a leading slash limits the search to root objects.
      var parts = name.Trim('/').Split('/');
      foreach (var root in SceneManager.AllLiveRoots())
        foreach (var t in root.transform.SelfAndDescendants())
        {
          if (!t.gameObject.activeInHierarchy || t.name != parts[parts.Length - 1]) continue;
          if (parts.Length == 1) return t.gameObject;
          var p = t;
          bool ok = true;
          for (int i = parts.Length - 2; i >= 0 && ok; i--) { p = p.parent; ok = p != null && p.name == parts[i]; }
          if (ok) return t.gameObject;
        }
      return null;
    }
    public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
    /// <summary>
    /// A tag that is not defined gives an empty array here, unlike Unity, which throws
    /// UnityException.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
      return SceneManager.AllLiveRoots().SelectMany(r => r.transform.SelfAndDescendants())
        .Select(t => t.gameObject).Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    internal void MoveToScene(SceneData target)
    {
      if (sceneData != null) sceneData.roots.Remove(this);
      sceneData = target;
      if (target != null && !target.roots.Contains(this)) target.roots.Add(this);
    }
  }

  public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

  public partial class Component : Object
  {
    private GameObject _gameObject;
    public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
    public Transform transform { get { return _gameObject.transform; } }
    public override string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
    public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
    public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
    public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
    public T GetComponentInChildren<T>(bool includeInactive)
    {
      foreach (var t in transform.SelfAndDescendants())
      {
        if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
        var c = t.gameObject.GetComponent(typeof(T));
        if (c != null) return (T)(object)c;
      }
      return default(T);
    }
    public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
      return transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
        .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
    }
    public T GetComponentInParent<T>()
    {
      for (var t = transform; t != null; t = t.parent)
      {
        var c = t.gameObject.GetComponent(typeof(T));
        if (c != null) return (T)(object)c;
      }
      return default(T);
    }
    /// <summary>
    /// includeInactive is ignored and inactive parents are searched too, as in GetComponentInParent
    /// above, unlike Unity, where false skips components on inactive objects.
    /// </summary>
    public T[] GetComponentsInParent<T>(bool includeInactive = false)
    {
      var list = new List<T>();
      for (var t = transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
      return list.ToArray();
    }
    public bool CompareTag(string t) { return gameObject.tag == t; }
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
    public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(methodName, value, options); }
  }

  public partial class Behaviour : Component
  {
    private bool _enabled = true;
    public bool enabled
    {
      get { return _enabled; }
      set
      {
        if (_enabled == value) return;
        _enabled = value;
        if (gameObject != null && gameObject.activeInHierarchy && !gameObject.IsAsset && Engine.IsAwake(this))
          Engine.Send(this, value ? "OnEnable" : "OnDisable");
      }
    }
    public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public class DefaultExecutionOrder : Attribute
  {
    public int order;
    public DefaultExecutionOrder(int order) { this.order = order; }
  }

  /// <summary>Builds prefabs in code: objects kept as assets, outside every scene, never awake.</summary>
  public static partial class Assets
  {
    public static GameObject Prefab(string name)
    {
      var go = new GameObject(name);
      go.isAsset = true;
      go.MoveToScene(null);
      return go;
    }
  }

  internal class RectTransformHolder
  {
    public Transform Create(GameObject go, bool rect)
    {
      var t = rect ? new RectTransform() : new Transform();
      t.gameObject = go;
      return t;
    }
  }
}
