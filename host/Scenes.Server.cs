// The game's server for this run: the stand-in on 127.0.0.1 (port from the ZALTANIX_SERVER_PORT
// setting, a free port when unset), serving the data set shipped beside it; the CoreServerSettings
// asset of the ProjectContext points at it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Zenject;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using ZaltanixServer;

namespace Zaltanix.Host
{
  public static class Server
  {
    public static readonly string DefaultData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer", "data");

    public static GameServer Instance { get; private set; }

    /// <summary>Starts the server on the given data folder (the shipped one by default), stopping
    /// the one before.</summary>
    public static GameServer Use(string dataFolder = null)
    {
      if (Instance != null) Instance.Stop();
      int port;
      int.TryParse(Environment.GetEnvironmentVariable("ZALTANIX_SERVER_PORT"), out port);
      Instance = new GameServer(port, dataFolder ?? DefaultData);
      Instance.Start();
      return Instance;
    }

    /// <summary>The local user's controller with its view, and its installer.</summary>
    public static void AddUser(GameObject root, List<MonoInstaller> installers)
    {
      var controller = Scenes.Child(root.transform, "UserController").AddComponent<UserController>();
      controller.View = Scenes.Child(controller.transform, "UserView").AddComponent<UserView>();
      var installer = root.AddComponent<DIUserControllerInstaller>();
      installer.userController = controller;
      installers.Add(installer);
    }

    /// <summary>The CoreServerSettings asset: the url of the running server.</summary>
    public static CoreServerSettings Settings()
    {
      if (Instance == null) Use();
      var settings = ScriptableObject.CreateInstance<CoreServerSettings>();
      settings.url = Instance.Url;
      return settings;
    }
  }
}
