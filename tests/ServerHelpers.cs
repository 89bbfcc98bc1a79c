using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Zaltanix.Host;
using Zaltanix.Messaging;
using Zaltanix.Kernel;
using Zenject;

namespace ZaltanixTests
{
  /// <summary>Server tests: a data folder of their own for the stand-in, the project container, and
  /// the events a bus publishes.</summary>
  public static class ServerHelpers
  {
    /// <summary>Runs the stand-in on a folder holding the given command files, then the shipped one.</summary>
    public static void WithData(Action test, params string[] commandAndJson)
    {
      string folder = Path.Combine(Path.GetTempPath(), "zaltanix-data-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      for (int i = 0; i < commandAndJson.Length; i += 2)
      {
        string file = Path.Combine(folder, commandAndJson[i] + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, commandAndJson[i + 1]);
      }
      Server.Use(folder);
      try { test(); }
      finally { Server.Use(); Directory.Delete(folder, true); }
    }

    public static string Shipped(string command)
    {
      return File.ReadAllText(Path.Combine(Server.DefaultData, command + ".json"));
    }

    public static DiContainer Container { get { return ProjectContext.Instance.Container; } }

    /// <summary>Collects every event of type T published on the global bus from now on.</summary>
    public static List<IMessageBusEvent> Record<T>()
    {
      var events = new List<IMessageBusEvent>();
      Container.Resolve<IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<T>(events.Add);
      return events;
    }
  }
}
