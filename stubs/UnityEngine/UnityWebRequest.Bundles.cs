// Stand-in for UnityEngine.Networking.UnityWebRequest, the asset-bundle download: GetAssetBundle fetches
// the bundle that the content server (AssetBundle.Serve) holds under the URL; an unknown URL answers 404.
using System;

namespace UnityEngine.Networking
{
  public partial class UnityWebRequest : IDisposable
  {
    public string url { get; set; }
    public string error { get; private set; }
    public DownloadHandler downloadHandler { get; set; }
    public float downloadProgress { get; private set; }
    public bool isDone { get; private set; }

    public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc)
    {
      return new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerAssetBundle() };
    }

    /// <summary>
    /// Finishes before returning, unlike Unity's request, which completes on a later frame;
    /// GetAssetBundle's hash and crc go unchecked.
    /// </summary>
    public AsyncOperation Send()
    {
      var op = new AsyncOperation();
      var bundles = downloadHandler as DownloadHandlerAssetBundle;
      if (bundles != null)
      {
        bundles.assetBundle = AssetBundle.Download(url);
        if (bundles.assetBundle == null) error = "HTTP/1.1 404 Not Found";
      }
      downloadProgress = 1f;
      isDone = true;
      op.Finish();
      return op;
    }

    public void Dispose() { }
  }

  public partial class DownloadHandler { }

  public partial class DownloadHandlerAssetBundle : DownloadHandler
  {
    public AssetBundle assetBundle { get; internal set; }
  }
}
