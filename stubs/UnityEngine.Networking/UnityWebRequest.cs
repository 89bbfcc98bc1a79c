// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP. SendWebRequest waits for the answer
// (or the failure), so a coroutine that yields on it goes on the next frame, whatever the machine's
// speed.
using System.Collections.Generic;
using System.Net;

namespace UnityEngine.Networking
{
  public partial class UnityWebRequest
  {
    public string method { get; private set; }
    public long responseCode { get; private set; }
    public bool isNetworkError { get; private set; }
    public bool isHttpError { get; private set; }

    private Dictionary<string, string> _form;

    public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
    {
      return new UnityWebRequest { url = uri, method = "POST", _form = formFields, downloadHandler = new DownloadHandler() };
    }

    public static UnityWebRequest Get(string uri)
    {
      return new UnityWebRequest { url = uri, method = "GET", downloadHandler = new DownloadHandler() };
    }

    public UnityWebRequestAsyncOperation SendWebRequest()
    {
      var operation = new UnityWebRequestAsyncOperation(this);
      try
      {
        using (var client = new WebClient())
        {
          if (method == "POST")
          {
            var values = new System.Collections.Specialized.NameValueCollection();
            if (_form != null) foreach (var pair in _form) values.Add(pair.Key, pair.Value);
            downloadHandler.data = client.UploadValues(url, "POST", values);
          }
          else downloadHandler.data = client.DownloadData(url);
          // Set to 200 for any answer WebClient accepts; UnityWebRequest reports the server's
          // actual code, such as 201 or 204.
          responseCode = 200;
        }
      }
      catch (WebException e)
      {
        var response = e.Response as HttpWebResponse;
        // The error page's body is not read, so downloadHandler.text stays null; UnityWebRequest
        // keeps that body in its download handler.
        if (response != null) { responseCode = (long)response.StatusCode; isHttpError = true; }
        else isNetworkError = true;
        error = e.Message;
      }
      isDone = true;
      operation.Finish();
      return operation;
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
