using System.Collections.Generic;
using GameAnalyticsSDK;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using zaltanix.corebase;
using zaltanix.taskmanager;
using Zaltanix.Host;

namespace ZaltanixTests
{
  /// <summary>Helpers of the services tests: the project container, the catalog's configuration, and
  /// the video tasks in a scene of their own, as the boot list will hold them after login.</summary>
  public static class ServicesHelpers
  {
    public static T Resolve<T>() { return ProjectContext.Instance.Container.Resolve<T>(); }

    public static void ClearSent() { GameAnalytics.sent.Clear(); FB.sent.Clear(); AppsFlyer.sent.Clear(); }

    public static void Configure(bool enabled, int maxVideos)
    {
      Resolve<Zaltanix.Game.GameStaticModel>().config["config"] = new ConfigurationStaticModel
      {
        video_ads_enabled = enabled, max_daily_video_ads = maxVideos, video_ad_providers_order = new[] { "SSONIC", "UNKNOWN" }
      };
    }

    public static TaskManager RunVideoTasks()
    {
      SceneManager.AddBuilder("VideoTasks", () =>
      {
        new GameObject("SceneContext").AddComponent<SceneContext>();
        var tasks = new GameObject("VideoTasks");
        tasks.AddComponent<TaskManager>();
        Services.AddVideoTasks(tasks);
      });
      SceneManager.LoadScene("VideoTasks", LoadSceneMode.Additive);
      Engine.Step();
      var manager = GameObject.Find("VideoTasks").GetComponent<TaskManager>();
      manager.StartTasks();
      Engine.StepUntil(() => manager.bootCompleted, 100);
      return manager;
    }
  }
}
