/*
 * Static helpers shared by the service tests: Resolve reads from the project-wide Zenject
 * container, and the other two reset or configure what those tests observe.
 */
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
  /// <summary>Helpers of the services tests: the project container, the catalog's configuration.</summary>
  public static class ServicesHelpers
  {
    public static T Resolve<T>() { return ProjectContext.Instance.Container.Resolve<T>(); }

    /// <summary>
    /// Empties the sent records of all three analytics SDKs, so later assertions see only the calls
    /// made after this point.
    /// </summary>
    public static void ClearSent() { GameAnalytics.sent.Clear(); FB.sent.Clear(); AppsFlyer.sent.Clear(); }

    public static void Configure(bool enabled, int maxVideos)
    {
      // Replaces the catalog's "config" entry on each call, and always lists SSONIC first in the
      // provider order.
      Resolve<Zaltanix.Game.GameStaticModel>().config["config"] = new Zaltanix.Zombies.Model.Config.ConfigurationStaticModel
      {
        video_ads_enabled = enabled, max_daily_video_ads = maxVideos, video_ad_providers_order = new[] { "SSONIC", "UNKNOWN" }
      };
    }
  }
}
