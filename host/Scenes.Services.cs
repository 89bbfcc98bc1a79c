// The services of the ProjectContext (analytics, purchases, rewarded video, assets, the debug overlay), their boot
// tasks, the Resources atlas, and the two test scenes of the services (TestAnalytics, AtlasBundleTester).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Facebook.Unity;
using GameAnalyticsSDK;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zaltanix.Analytics.Settings;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Analytics.Test;
using zaltanix.gameeditor;
using zaltanix.inapp;
using zaltanix.video;
using Zenject;

namespace Zaltanix.Host
{
  public static class Services
  {
    public const string TestAnalytics = "TestAnalytics", AtlasTester = "AtlasBundleTester";

    /// <summary>A fresh start of the outside SDKs, the Resources atlas and the services' test scenes.</summary>
    public static void Register()
    {
      GameAnalytics.sent.Clear();
      FB.Reset();
      AppsFlyer.sent.Clear();
      Supersonic.Reset();
      GoogleIAB.Reset();
      // The store console lists the catalog's in-apps, priced in euros from their pseudoprice (cents).
      foreach (var inApp in CatalogInApps())
        GoogleIAB.products[(string)inApp["sku"]] = new GoogleSkuInfo
        {
          productId = (string)inApp["sku"], title = (string)inApp["code"], description = (string)inApp["id"],
          price = "\u20ac" + ((int)inApp["pseudoprice"] / 100f).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
          priceCurrencyCode = "EUR", priceAmountMicros = (int)inApp["pseudoprice"] * 10000L
        };
      AssetBundle.ClearServed();
      // The atlas prefab has no art yet: a blank Atlas with no sprites.
      Resources.Add("SpriteAtlas", () => UnityEngine.Assets.Prefab("SpriteAtlas").AddComponent<Atlas>());
      // The atlas tester's assets have no art yet: blank prefabs.
      foreach (var name in System.Enum.GetNames(typeof(AtlasBundleTester.AssetName)))
      {
        var asset = name;
        Resources.Add(asset, () => UnityEngine.Assets.Prefab(asset));
      }
      SceneManager.AddBuilder(TestAnalytics, BuildTestAnalytics);
      SceneManager.AddBuilder(AtlasTester, BuildAtlasTester);
    }

    /// <summary>The services' objects and installers in the ProjectContext prefab.</summary>
    public static void AddTo(GameObject root, List<MonoInstaller> installers)
    {
      var analytics = root.AddComponent<DIAnalyticsControllerInstaller>();
      analytics.analyticsSettings = ScriptableObject.CreateInstance<AnalyticsSettings>();
      Set(analytics.analyticsSettings, "_analyticsInDevelopmentEnabled", true);
      analytics.appsFlyerSettings = ScriptableObject.CreateInstance<AppsFlyerSettings>();
      analytics.appsFlyerSettings.AppKey = "zaltanix-dev";
      analytics.appsFlyerSettings.AndroidId = "com.zaltanix.game";
      installers.Add(analytics);

      var video = Scenes.Child(root.transform, "VideoAdSystem");
      var videoInstaller = root.AddComponent<DIVideoAdInstaller>();
      videoInstaller.videoAdSystem = video.AddComponent<VideoAdSystem>();
      videoInstaller.videoAdSystem.adProviders = new VideoAdProvider[] { video.AddComponent<SuperSonicAdProvider>() };
      videoInstaller.superSonicSettings = ScriptableObject.CreateInstance<SuperSonicSettings>();
      Set(videoInstaller.superSonicSettings, "androidGameId", "zaltanix-android");
      Set(videoInstaller.superSonicSettings, "iosGameId", "zaltanix-ios");
      installers.Add(videoInstaller);

      installers.Add(root.AddComponent<DIBundleInstaller>());

      var inApp = Scenes.Child(root.transform, "InApp");
      var inAppInstaller = root.AddComponent<DIInAppInstaller>();
      inAppInstaller.inAppSystem = inApp.AddComponent<InAppSystem>();
      inAppInstaller.androidInAppSystem = inApp.AddComponent<NativeInAppSystemGooglePlay>();
      inAppInstaller.settings = ScriptableObject.CreateInstance<InAppSettings>();
      Set(inAppInstaller.settings, "_googlePlayPublicKey", "zaltanix-google-play-key");
      Set(inAppInstaller.settings, "_googlePlaySkus", CatalogInApps().Select(i => (string)i["sku"]).ToArray());
      installers.Add(inAppInstaller);

      Scenes.Child(root.transform, "GameEditor").AddComponent<GameEditor>();
      var editorInstaller = root.AddComponent<DIGameEditorInstaller>();
      editorInstaller.settings = ScriptableObject.CreateInstance<GameEditorSettings>();
      installers.Add(editorInstaller);
    }

    /// <summary>The boot tasks of the services, after login: the user's launch and the video tasks read
    /// the loaded catalog and player.</summary>
    public static void AddBootTasks(GameObject boot)
    {
      boot.AddComponent<TaskInitAnalytics>();
      boot.AddComponent<TaskTrackAppLaunch>();
      AddVideoTasks(boot);
    }

    /// <summary>The video tasks: they read the catalog's configuration.</summary>
    static void AddVideoTasks(GameObject tasks)
    {
      tasks.AddComponent<TaskInitVideoAds>();
      tasks.AddComponent<TaskPreloadVideoAd>();
    }

    /// <summary>The analytics test scene: the controller and one button per sample event.</summary>
    static void BuildTestAnalytics()
    {
      new GameObject("SceneContext").AddComponent<SceneContext>();
      var controller = new GameObject("TestAnalyticsController").AddComponent<TestAnalyticsController>();
      new GameObject("SendErrorEvent").AddComponent<Button>().onClick.AddListener(controller.SendErrorEvent);
      new GameObject("SendResourceEvent").AddComponent<Button>().onClick.AddListener(controller.SendResourceEvent);
      new GameObject("SendBusinessEvent").AddComponent<Button>().onClick.AddListener(controller.SendBusinessEvent);
      new GameObject("SendDesignEvent").AddComponent<Button>().onClick.AddListener(controller.SendDesignEvent);
    }

    /// <summary>The asset test scene: the tester loading its asset under a parent.</summary>
    static void BuildAtlasTester()
    {
      new GameObject("SceneContext").AddComponent<SceneContext>();
      var tester = new GameObject("AtlasBundleTester").AddComponent<AtlasBundleTester>();
      tester.parent = new GameObject("Loaded");
      tester.asset = AtlasBundleTester.AssetName.goldIcon;
    }

    /// <summary>The in-apps of the shipped catalog.</summary>
    static IEnumerable<JToken> CatalogInApps()
    {
      var inApps = JObject.Parse(File.ReadAllText(Path.Combine(Server.DefaultData, "login.json")))["staticData"]["inApps"];
      return inApps == null ? Enumerable.Empty<JToken>() : ((JObject)inApps).Properties().Select(p => p.Value);
    }

    /// <summary>Sets a private serialized field, as the inspector does.</summary>
    internal static void Set(object target, string field, object value)
    {
      target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
  }
}
