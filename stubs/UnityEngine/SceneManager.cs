// Stand-in for UnityEngine.SceneManagement: a scene is what the builder that the host registered under its
// name creates. Single mode first destroys what the previous scenes made, except DontDestroyOnLoad objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
  public enum LoadSceneMode { Single = 0, Additive = 1 }

  internal class SceneData
  {
    public string name;
    public bool isLoaded;
    public int handle;
    public readonly List<GameObject> roots = new List<GameObject>();
  }

  public struct Scene
  {
    internal readonly SceneData data;
    internal Scene(SceneData data) { this.data = data; }
    public string name { get { return data == null ? null : data.name; } }
    public bool isLoaded { get { return data != null && data.isLoaded; } }
    public bool IsValid() { return data != null; }
    public int handle { get { return data == null ? 0 : data.handle; } }
    public int rootCount { get { return data == null ? 0 : data.roots.Count; } }
    public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : data.roots.Where(r => !r.destroyed).ToArray(); }
    public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
    public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
    public override bool Equals(object o) { return o is Scene && ((Scene)o).data == data; }
    public override int GetHashCode() { return data == null ? 0 : data.handle; }
  }

  public static class SceneManager
  {
    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
    static readonly List<SceneData> loaded = new List<SceneData>();
    static int nextHandle;
    internal static SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
    static SceneData active = NewScene("Untitled");
    static SceneData building;

    public static event Action<Scene, LoadSceneMode> sceneLoaded;
    public static event Action<Scene> sceneUnloaded;

    /// <summary>The host registers, per scene name, the code that creates what the scene holds.</summary>
    public static void AddBuilder(string sceneName, Action builder) { builders[sceneName] = builder; }
    public static bool HasBuilder(string sceneName) { return builders.ContainsKey(sceneName); }

    internal static SceneData creationScene { get { return building ?? active; } }

    static SceneData NewScene(string name)
    {
      var s = new SceneData { name = name, isLoaded = true, handle = ++nextHandle };
      loaded.Add(s);
      return s;
    }

    internal static IEnumerable<GameObject> AllLiveRoots()
    {
      return loaded.Concat(new[] { dontDestroyScene }).SelectMany(s => s.roots).Where(r => !r.destroyed).ToList();
    }

    internal static void ResetAll()
    {
      loaded.Clear();
      building = null;
      dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
      active = NewScene("Untitled");
    }

    public static int sceneCount { get { return loaded.Count; } }
    public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
    public static Scene GetActiveScene() { return new Scene(active); }
    public static bool SetActiveScene(Scene scene) { if (!scene.isLoaded) return false; active = scene.data; return true; }
    public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(s => s.name == name)); }

    /// <summary>As in Unity, the load completes at the start of the next frame.</summary>
    public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
    public static void LoadScene(string sceneName, LoadSceneMode mode)
    {
      Check(sceneName);
      Engine.nextFrame.Add(() => Load(sceneName, mode));
    }

    /// <summary>Reports progress over two frames, then loads.</summary>
    public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
    {
      Check(sceneName);
      var op = new AsyncOperation();
      Engine.nextFrame.Add(() =>
      {
        op.progress = 0.5f;
        Engine.nextFrame.Add(() => { Load(sceneName, mode); op.Finish(); });
      });
      return op;
    }

    static void Check(string sceneName)
    {
      // An unregistered name throws here; Unity's LoadScene logs this error and returns instead,
      // and LoadSceneAsync logs it and returns null.
      if (!builders.ContainsKey(sceneName))
        throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
    }

    static void Load(string sceneName, LoadSceneMode mode)
    {
      if (mode == LoadSceneMode.Single)
        foreach (var s in loaded.ToList()) Unload(s);
      var scene = NewScene(sceneName);
      if (mode == LoadSceneMode.Single || active == null || !active.isLoaded) active = scene;
      var previousBuilding = building;
      var previousDeferred = Engine.deferred;
      building = scene;
      var made = new List<Component>();
      Engine.deferred = made;
      try { builders[sceneName](); }
      finally { building = previousBuilding; Engine.deferred = previousDeferred; }
      Engine.WakeAll(made);
      if (sceneLoaded != null) sceneLoaded(new Scene(scene), mode);
    }

    static void Unload(SceneData s)
    {
      foreach (var r in s.roots.ToList()) Engine.DestroyNow(r);
      s.isLoaded = false;
      loaded.Remove(s);
      if (active == s) active = loaded.FirstOrDefault();
      if (sceneUnloaded != null) sceneUnloaded(new Scene(s));
    }

    public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
    /// <summary>
    /// The last loaded scene can be unloaded here, which leaves no active scene; Unity refuses to
    /// unload the last loaded scene and logs an error instead.
    /// </summary>
    public static AsyncOperation UnloadSceneAsync(Scene scene)
    {
      var op = new AsyncOperation();
      if (!scene.isLoaded) return null;
      Engine.nextFrame.Add(() => { Unload(scene.data); op.Finish(); });
      return op;
    }
    public static bool UnloadScene(string sceneName)
    {
      var s = GetSceneByName(sceneName);
      if (!s.isLoaded) return false;
      Unload(s.data);
      return true;
    }
    public static bool UnloadScene(Scene scene) { if (!scene.isLoaded) return false; Unload(scene.data); return true; }
  }
}
