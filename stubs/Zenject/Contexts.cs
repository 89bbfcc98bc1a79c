// Stand-in for Zenject (dependency injection container): installers and the two contexts. The
// ProjectContext holds the root container; each SceneContext makes a child container, runs its
// installers, injects the MonoBehaviours of its scene, builds NonLazy bindings, calls Initialize and
// ticks the ITickables every frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
  /// <summary>A component whose InstallBindings adds bindings to the container of the context that runs it.</summary>
  public class MonoInstaller : MonoBehaviour
  {
    private DiContainer _container;
    protected DiContainer Container { get { return _container; } set { _container = value; } }
    internal void SetContainer(DiContainer container) { _container = container; }
    public virtual void InstallBindings() { }
  }

  public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }

  /// <summary>Ticks the context's ITickables from its Update.</summary>
  internal class ZenjectTicker : MonoBehaviour
  {
    internal List<ITickable> tickables = new List<ITickable>();

    private void Update()
    {
      foreach (var t in tickables.ToArray())
      {
        try { t.Tick(); }
        catch (Exception e) { Debug.LogError("Zenject: " + t.GetType().Name + ".Tick threw " + ContextRunner.Describe(e)); }
      }
    }
  }

  internal static class ContextRunner
  {
    /// <summary>
    /// Installs, injects the given MonoBehaviours, builds NonLazy bindings, initializes and starts
    /// ticking. An object that fails to inject or initialize is logged and the others go on.
    /// </summary>
    internal static void Run(MonoBehaviour context, DiContainer container, List<MonoInstaller> installers, IEnumerable<MonoBehaviour> targets)
    {
      foreach (var installer in installers ?? new List<MonoInstaller>())
      {
        if (installer == null) continue;
        installer.SetContainer(container);
        installer.InstallBindings();
      }
      foreach (var mb in targets.ToList())
      {
        if (mb == null) continue;
        try { container.Inject(mb); }
        catch (Exception e) { Debug.LogError("Zenject: injecting " + mb.GetType().Name + " on '" + mb.name + "' failed: " + Describe(e)); }
      }
      Guard("building NonLazy bindings", container.BuildNonLazy);
      List<IInitializable> inits = null;
      Guard("resolving IInitializable", () => inits = container.ResolveLocal<IInitializable>());
      foreach (var init in inits ?? new List<IInitializable>())
        Guard(init.GetType().Name + ".Initialize", init.Initialize);
      List<ITickable> ticks = null;
      Guard("resolving ITickable", () => ticks = container.ResolveLocal<ITickable>());
      if (ticks != null && ticks.Count > 0)
      {
        var ticker = context.gameObject.GetComponent<ZenjectTicker>() ?? context.gameObject.AddComponent<ZenjectTicker>();
        ticker.tickables.AddRange(ticks);
      }
    }

    static void Guard(string what, Action action)
    {
      try { action(); }
      catch (Exception e) { Debug.LogError("Zenject: " + what + " failed: " + Describe(e)); }
    }

    /// <summary>The message of a container error, or the full exception when user code threw.</summary>
    internal static string Describe(Exception e)
    {
      if (e is ZenjectException && e.InnerException == null) return e.Message;
      return e is ZenjectException ? e.Message + "\n" + e.InnerException : e.ToString();
    }

    /// <summary>Children before their parents, so an object's [Inject] method finds what lies under it
    /// already injected.</summary>
    internal static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> roots)
    {
      return roots.Where(r => r != null).SelectMany(r => BottomUp(r.transform));
    }

    static IEnumerable<MonoBehaviour> BottomUp(Transform t)
    {
      foreach (Transform child in t)
        foreach (var mb in BottomUp(child)) yield return mb;
      foreach (var mb in t.GetComponents<MonoBehaviour>()) yield return mb;
    }
  }

  /// <summary>The root context: one per game, kept across scene loads, parent of every SceneContext.</summary>
  public class ProjectContext : MonoBehaviour
  {
    static ProjectContext _instance;

    public List<MonoInstaller> Installers = new List<MonoInstaller>();

    private DiContainer _container;
    private bool _ran;

    /// <summary>The project container; made (and installed) on first use.</summary>
    public DiContainer Container
    {
      get { if (_container == null) _container = new DiContainer(); return _container; }
    }

    /// <summary>
    /// The one ProjectContext. On first use it is made from the Resources prefab "ProjectContext"
    /// when there is one, otherwise as an empty object.
    /// </summary>
    public static ProjectContext Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = null;
          var prefab = Resources.Load<GameObject>("ProjectContext");
          GameObject go;
          if (prefab != null)
          {
            // Cloned inactive so that its objects are injected before their Awake, as in Zenject.
            bool wasActive = prefab.activeSelf;
            if (wasActive) prefab.SetActive(false);
            try { go = (GameObject)Instantiate(prefab); }
            finally { if (wasActive) prefab.SetActive(true); }
          }
          else go = new GameObject("ProjectContext");
          var ctx = go.GetComponent<ProjectContext>() ?? go.AddComponent<ProjectContext>();
          _instance = ctx;
          DontDestroyOnLoad(go);
          ctx.Run();
          if (prefab != null && prefab.activeSelf) go.SetActive(true);
        }
        return _instance;
      }
    }

    internal static bool HasInstance { get { return _instance != null; } }

    /// <summary>Stand-in only, for tests: forgets the instance so the next use makes a new one.</summary>
    public static void Reset() { _instance = null; }

    private void Awake()
    {
      if (_instance == null) _instance = this;
      if (_instance != this) return;
      DontDestroyOnLoad(gameObject);
      Run();
    }

    internal void Run()
    {
      if (_ran) return;
      _ran = true;
      ContextRunner.Run(this, Container, Installers, ContextRunner.Behaviours(new[] { gameObject }));
    }
  }

  /// <summary>The context of one scene: a child of the project container.</summary>
  [DefaultExecutionOrder(-9999)]
  public partial class SceneContext : MonoBehaviour
  {
    public List<MonoInstaller> Installers = new List<MonoInstaller>();

    private DiContainer _container;
    private bool _ran;

    public DiContainer Container { get { return _container; } }

    private void Awake() { Run(); }

    internal void Run()
    {
      if (_ran) return;
      _ran = true;
      _container = new DiContainer(ParentContainer());
      Transform projectRoot = ProjectContext.HasInstance ? ProjectContext.Instance.transform.root : null;
      var targets = ContextRunner.Behaviours(gameObject.scene.GetRootGameObjects())
        .Where(mb => projectRoot == null || mb.transform.root != projectRoot);
      ContextRunner.Run(this, _container, Installers, targets);
    }
  }
}
