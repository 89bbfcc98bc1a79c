// Stand-in for the game's server: a small HTTP server on 127.0.0.1. Each call (POST to /<command>)
// is answered {"errorCode", "time", "data"}: success, with the JSON of data/<command>.json as data
// when that file exists; an "errorCode" in that file is the answer's error code. Its "time" is its start
// time moved on by the game's clock, so that what the game times in server time follows the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace ZaltanixServer
{
  public class GameServer
  {
    public int Port { get; private set; }
    public string DataFolder { get; private set; }
    public string Url { get { return "http://127.0.0.1:" + Port; } }
    /// <summary>The calls received, in order: command and parameters.</summary>
    public readonly List<KeyValuePair<string, Dictionary<string, string>>> Received = new List<KeyValuePair<string, Dictionary<string, string>>>();

    private HttpListener _listener;
    private readonly long _startTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    /// <summary>Port 0 takes a free port of this machine.</summary>
    public GameServer(int port, string dataFolder)
    {
      Port = port != 0 ? port : FreePort();
      DataFolder = dataFolder;
    }

    static int FreePort()
    {
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      return port;
    }

    public void Start()
    {
      _listener = new HttpListener();
      _listener.Prefixes.Add(Url + "/");
      _listener.Start();
      var listener = _listener;
      new Thread(() => Serve(listener)) { IsBackground = true }.Start();
    }

    public void Stop()
    {
      if (_listener != null) _listener.Close();
      _listener = null;
    }

    void Serve(HttpListener listener)
    {
      while (listener.IsListening)
      {
        HttpListenerContext context;
        try { context = listener.GetContext(); }
        catch (Exception) { return; }
        try { Answer(context); }
        catch (Exception e) { context.Response.StatusCode = 500; Console.Error.WriteLine("GameServer: " + e.Message); }
        context.Response.Close();
      }
    }

    void Answer(HttpListenerContext context)
    {
      string command = context.Request.Url.AbsolutePath.Trim('/');
      string body;
      using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
      var parameters = new Dictionary<string, string>();
      foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
      {
        var kv = pair.Split(new[] { '=' }, 2);
        parameters[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
      }
      lock (Received) Received.Add(new KeyValuePair<string, Dictionary<string, string>>(command, parameters));

      JToken data = null;
      int errorCode = 0;
      string file = Path.Combine(DataFolder, command + ".json");
      if (command.Length > 0 && File.Exists(file))
      {
        data = JToken.Parse(File.ReadAllText(file));
        var code = data.Type == JTokenType.Object ? data["errorCode"] : null;
        if (code != null) errorCode = (int)code;
      }
      var answer = new JObject
      {
        ["errorCode"] = errorCode,
        ["time"] = _startTime + (long)UnityEngine.Time.realtimeSinceStartup,
        ["data"] = data,
      };
      byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString());
      context.Response.ContentType = "application/json";
      context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }
  }
}
