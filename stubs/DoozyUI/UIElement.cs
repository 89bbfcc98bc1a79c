// Stand-in for DoozyUI (UI panels shown and hidden by name): a UIElement shows and hides itself and fires
// its in/out animation events, the animation taking a few frames; UIManager keeps the elements by name.
// An element that starts hidden stays active until the end of its first frame (a menu scene's loader
// finds its menus by name in that frame), then is disabled unless something showed it meanwhile.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
  public partial class UIElement : MonoBehaviour
  {
    /// <summary>Frames an animated show or hide takes.</summary>
    public static int animationFrames = 3;

    public string elementName;
    public bool startHidden;
    public bool isVisible { get; private set; }
    public UnityEvent onInAnimationsStart = new UnityEvent();
    public UnityEvent onInAnimationsFinish = new UnityEvent();
    public UnityEvent onOutAnimationsStart = new UnityEvent();
    public UnityEvent onOutAnimationsFinish = new UnityEvent();
    Coroutine _animation;
    bool _firstFrameOver;

    void Awake()
    {
      if (string.IsNullOrEmpty(elementName)) elementName = name;
      UIManager.Register(this);
      isVisible = !startHidden;
    }

    void LateUpdate()
    {
      if (_firstFrameOver) return;
      _firstFrameOver = true;
      if (!isVisible && _animation == null) gameObject.SetActive(false);
    }

    void OnDestroy() { UIManager.Unregister(this); }

    public void Show(bool instantAction)
    {
      gameObject.SetActive(true);
      isVisible = true;
      Animate(onInAnimationsStart, onInAnimationsFinish, instantAction, false);
    }

    public void Hide(bool instantAction) { Hide(instantAction, true); }
    public void Hide(bool instantAction, bool shouldDisable)
    {
      if (!gameObject.activeInHierarchy || (!isVisible && !_firstFrameOver)) { isVisible = false; return; }
      isVisible = false;
      Animate(onOutAnimationsStart, onOutAnimationsFinish, instantAction, shouldDisable);
    }

    void Animate(UnityEvent start, UnityEvent finish, bool instant, bool disableAtEnd)
    {
      if (_animation != null) StopCoroutine(_animation);
      _animation = null;
      start.Invoke();
      if (instant) { finish.Invoke(); if (disableAtEnd) gameObject.SetActive(false); }
      else _animation = StartCoroutine(FinishLater(finish, disableAtEnd));
    }

    IEnumerator FinishLater(UnityEvent finish, bool disableAtEnd)
    {
      for (int i = 0; i < animationFrames; i++) yield return null;
      _animation = null;
      finish.Invoke();
      if (disableAtEnd) gameObject.SetActive(false);
    }
  }

  public static partial class UIManager
  {
    static readonly List<UIElement> elements = new List<UIElement>();
    static readonly List<string> history = new List<string>();

    internal static void Register(UIElement e) { if (!elements.Contains(e)) elements.Add(e); }
    internal static void Unregister(UIElement e) { elements.Remove(e); }

    public static List<UIElement> GetUiElements(string elementName)
    {
      return elements.Where(e => e != null && e.elementName == elementName).ToList();
    }
    public static List<string> GetVisibleUIElementElementNames()
    {
      return elements.Where(e => e != null && e.isVisible).Select(e => e.elementName).Distinct().ToList();
    }
    public static void ShowUiElement(string elementName, bool instantAction = false)
    {
      foreach (var e in GetUiElements(elementName)) e.Show(instantAction);
      history.Add(elementName);
    }
    public static void HideUiElement(string elementName, bool instantAction = false, bool shouldDisable = true)
    {
      foreach (var e in GetUiElements(elementName)) e.Hide(instantAction, shouldDisable);
    }
    public static void ClearNavigationHistory() { history.Clear(); }
  }
}
