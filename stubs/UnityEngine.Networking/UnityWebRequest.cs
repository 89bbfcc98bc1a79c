// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP. SendWebRequest waits for the answer
// (or the failure), so a coroutine that yields on it goes on the next frame, whatever the machine's
// speed.
using System;
using System.Collections.Generic;
using System.Net;

namespace UnityEngine.Networking
{
  public partial class UnityWebRequest
  {
    public string url { get; private set; }
    public string method { get; private set; }
    public long responseCode { get; private set; }
    public string error { get; private set; }
    public bool isNetworkError { get; private set; }
    public bool isHttpError { get; private set; }
    public bool isDone { get { return _operation != null && _operation.isDone; } }
    public DownloadHandler downloadHandler { get; private set; }

    private readonly Dictionary<string, string> _form;
    private UnityWebRequestAsyncOperation _operation;

    UnityWebRequest(string url, string method, Dictionary<string, string> form)
    {
      this.url = url;
      this.method = method;
      _form = form;
      downloadHandler = new DownloadHandler();
    }

    public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
    {
      return new UnityWebRequest(uri, "POST", formFields);
    }

    public static UnityWebRequest Get(string uri)
    {
      return new UnityWebRequest(uri, "GET", null);
    }

    public UnityWebRequestAsyncOperation SendWebRequest()
    {
      _operation = new UnityWebRequestAsyncOperation(this);
      Fetch();
      return _operation;
    }

    void Fetch()
    {
      try
      {
        using (var client = new WebClient())
        {
          byte[] body;
          if (method == "POST")
          {
            var values = new System.Collections.Specialized.NameValueCollection();
            if (_form != null) foreach (var pair in _form) values.Add(pair.Key, pair.Value);
            body = client.UploadValues(url, "POST", values);
          }
          else body = client.DownloadData(url);
          responseCode = 200;
          downloadHandler.data = body;
        }
      }
      catch (WebException e)
      {
        var response = e.Response as HttpWebResponse;
        if (response != null) { responseCode = (long)response.StatusCode; isHttpError = true; }
        else isNetworkError = true;
        error = e.Message;
      }
      _operation.progress = 1f;
      _operation.isDone = true;
    }
  }

  public partial class DownloadHandler
  {
    public byte[] data { get; internal set; }
    public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
  }

  public partial class UnityWebRequestAsyncOperation : AsyncOperation
  {
    public UnityWebRequest webRequest { get; private set; }
    internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
  }
}
