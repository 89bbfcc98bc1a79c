// Stand-in for UnityEngine: Transform and RectTransform, a parent/children tree with positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public partial class Transform : Component, IEnumerable
  {
    private Transform _parent;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    public Transform parent { get { return _parent; } set { SetParent(value); } }
    public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
    public int childCount { get { return children.Count; } }
    public Transform GetChild(int index) { return children[index]; }
    /// <summary>
    /// A root always reports index 0, and SetSiblingIndex leaves roots where they are; in Unity,
    /// root objects are ordered among their scene's roots.
    /// </summary>
    public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }
    public void SetSiblingIndex(int index)
    {
      if (_parent == null) return;
      _parent.children.Remove(this);
      _parent.children.Insert(Math.Max(0, Math.Min(index, _parent.children.Count)), this);
    }
    public void SetAsFirstSibling() { SetSiblingIndex(0); }
    public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    public bool IsChildOf(Transform other) { for (var t = this; t != null; t = t._parent) if (t == other) return true; return false; }

    public Vector3 position
    {
      get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
      set { localPosition = _parent == null ? value : Vector3.Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale); }
    }
    public Quaternion rotation
    {
      get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
      set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
    }
    public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
    public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
    public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
    public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
    public Vector3 right { get { return rotation * Vector3.right; } }
    public Vector3 up { get { return rotation * Vector3.up; } }

    public void SetParent(Transform newParent) { SetParent(newParent, true); }
    public void SetParent(Transform newParent, bool worldPositionStays)
    {
      if (_parent == newParent) return;
      bool wasActive = gameObject.activeInHierarchy;
      Vector3 worldPos = position;
      Quaternion worldRot = rotation;
      if (_parent != null) _parent.children.Remove(this);
      else gameObject.MoveToScene(null);
      _parent = newParent;
      if (_parent != null) { _parent.children.Add(this); gameObject.sceneData = null; }
      else gameObject.MoveToScene(SceneManagement.SceneManager.creationScene);
      // Only position and rotation are restored, so world scale changes with the new parent; Unity
      // also adjusts localScale so that the world scale stays the same.
      if (worldPositionStays) { position = worldPos; rotation = worldRot; }
      bool nowActive = gameObject.activeInHierarchy;
      if (wasActive != nowActive) Engine.ActiveChanged(gameObject, nowActive);
    }

    public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
    /// <summary>
    /// Adds the delta in the parent's frame; Unity's Translate defaults to Space.Self and moves
    /// along the object's own rotated axes.
    /// </summary>
    public void Translate(Vector3 delta) { localPosition += delta; }
    public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
    public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
    public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
    public void LookAt(Vector3 target) { var d = target - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d); }
    public void LookAt(Transform target) { LookAt(target.position); }
    public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
    public Vector3 InverseTransformPoint(Vector3 p) { return Vector3.Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
    public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
    public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

    /// <summary>A direct child by name, or a path of names such as "a/b".</summary>
    public Transform Find(string path)
    {
      Transform t = this;
      foreach (var part in path.Split('/'))
      {
        t = t.children.FirstOrDefault(c => c.name == part);
        if (t == null) return null;
      }
      return t;
    }
    public Transform FindChild(string name) { return Find(name); }
    public void DetachChildren() { foreach (var c in children.ToList()) c.SetParent(null); }

    public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

    internal IEnumerable<Transform> SelfAndDescendants()
    {
      yield return this;
      foreach (var c in children.ToList())
        foreach (var d in c.SelfAndDescendants()) yield return d;
    }
  }

  public partial class RectTransform : Transform
  {
    public Vector2 anchoredPosition { get { return new Vector2(localPosition.x, localPosition.y); } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
    public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    public Vector2 sizeDelta { get; set; }
    public Vector2 anchorMin { get; set; }
    public Vector2 anchorMax { get; set; }
    public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 offsetMin { get; set; }
    public Vector2 offsetMax { get; set; }
    /// <summary>
    /// The size comes from sizeDelta alone, and offsetMin, offsetMax and anchoredPosition are plain
    /// stored values; in Unity, the rect and the offsets are derived from the anchors and the
    /// parent's rect.
    /// </summary>
    public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
    public void SetSizeWithCurrentAnchors(Axis axis, float size)
    {
      sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
    }
    public enum Axis { Horizontal = 0, Vertical = 1 }
  }
}
