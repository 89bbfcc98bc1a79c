// Stand-in for UnityEngine.AssetBundle: a named set of assets, each made on its first load. Serve() puts a
// bundle on the content server under a URL (what the build pipeline would upload); the web request
// stand-in downloads it from there.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public partial class AssetBundle : Object
  {
    static readonly Dictionary<string, Dictionary<string, Func<Object>>> served = new Dictionary<string, Dictionary<string, Func<Object>>>();

    readonly Dictionary<string, Func<Object>> contents;
    readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
    public bool isUnloaded { get; private set; }

    AssetBundle(Dictionary<string, Func<Object>> contents) { this.contents = contents; }

    /// <summary>Puts a bundle with these assets (by name) on the content server under the URL.</summary>
    public static void Serve(string url, Dictionary<string, Func<Object>> assets) { served[url] = assets; }

    public static void ClearServed() { served.Clear(); }

    internal static AssetBundle Download(string url)
    {
      Dictionary<string, Func<Object>> assets;
      return served.TryGetValue(url, out assets) ? new AssetBundle(assets) { name = url } : null;
    }

    public bool Contains(string name) { return !isUnloaded && contents.ContainsKey(name); }

    public string[] GetAllAssetNames() { return contents.Keys.ToArray(); }

    public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

    public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

    public Object LoadAsset(string name, Type type)
    {
      if (!Contains(name)) return null;
      Object o;
      if (!loaded.TryGetValue(name, out o) || o == null) loaded[name] = o = contents[name]();
      return type.IsInstanceOfType(o) ? o : null;
    }

    public T[] LoadAllAssets<T>() where T : Object { return contents.Keys.Select(n => LoadAsset<T>(n)).Where(a => a != null).ToArray(); }

    /// <summary>Frees the bundle; with true, the assets loaded from it are destroyed as well.</summary>
    public void Unload(bool unloadAllLoadedObjects)
    {
      isUnloaded = true;
      if (unloadAllLoadedObjects) foreach (var o in loaded.Values) if (o != null) DestroyImmediate(o);
      loaded.Clear();
    }
  }
}
