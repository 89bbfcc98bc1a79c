using UnityEngine;
using Zenject;
using zaltanix.ui;

namespace ZaltanixTests
{
  /// <summary>Lookups in the booted game's UI, and menus loaded the way the game asks for them.</summary>
  public static class UI
  {
    public static MenuProvider Provider { get { return Object.FindObjectOfType<MenuProvider>(); } }
    public static MenuController Menus { get { return Object.FindObjectOfType<MenuController>(); } }
    public static PopupBackground Backdrop { get { return Provider.transform.Find("PopupBackground").GetComponent<PopupBackground>(); } }

    /// <summary>The container of the loaded main scene.</summary>
    public static DiContainer Container { get { return Object.FindObjectOfType<SceneContext>().Container; } }

    /// <summary>Asks the MenuProvider for a menu and steps until it calls back.</summary>
    public static T Load<T>(string name) where T : Component
    {
      T menu = null;
      bool called = false;
      Provider.GetMenu<T>(name, m => { menu = m; called = true; });
      Engine.StepUntil(() => called);
      return menu;
    }
  }
}
