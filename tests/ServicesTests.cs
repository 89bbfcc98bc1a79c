/*
 * Checks the analytics and rewarded-video services of a booted game against the calls recorded in
 * the sent lists of GameAnalytics, FB and AppsFlyer. Each test boots through Game.Boot and
 * resolves services from the project container through the static helpers. Because boot itself
 * sends session and availability calls, most tests call ClearSent after booting and before sending
 * anything. They then send an event or request a video and compare the recorded strings exactly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zaltanix.Core.Analytics;
using Zaltanix.Host;
using zaltanix.resources;
using zaltanix.video;
using static ZaltanixTests.ServicesHelpers;

namespace ZaltanixTests
{
  public class ServicesTests
  {
    // ---- Analytics

    [Fact]
    public void BootInitialisesEveryAnalyticsProviderAndTracksTheLaunch()
    {
      // Cleared first, so the later assertion proves that boot set the user id.
      AppsFlyer.customerUserId = null;
      Game.Boot();
      Assert.True(FB.IsInitialized);
      Assert.Contains("activate", FB.sent);
      Assert.Equal("zaltanix-dev", AppsFlyer.appsFlyerKey);
      Assert.Equal("player1", AppsFlyer.customerUserId);
      // Boot sends exactly one SESSION call here; the next test shows this depends on the login's
      // isfirstSessionOfDay flag.
      Assert.Single(AppsFlyer.sent, s => s.StartsWith("SESSION "));
      // A pause followed by a resume sends a second activate call to Facebook.
      Application.Pause(true);
      Application.Pause(false);
      Assert.Equal(2, FB.sent.Count(s => s == "activate"));
    }

    [Fact]
    public void ALaterSessionOfTheDaySetsTheUserIdButSendsNoSession()
    {
      // Copies the shipped login reply and turns off only its first-session flag, then serves it
      // through WithData.
      var login = Newtonsoft.Json.Linq.JObject.Parse(ServerHelpers.Shipped("login"));
      login["user"]["isfirstSessionOfDay"] = false;
      ServerHelpers.WithData(() =>
      {
        AppsFlyer.customerUserId = null;
        Game.Boot();
        Assert.Equal("player1", AppsFlyer.customerUserId);
        Assert.DoesNotContain(AppsFlyer.sent, s => s.StartsWith("SESSION "));
      }, "login", login.ToString());
    }

    [Fact]
    public void EventsReachTheProvidersAsRouted()
    {
      Game.Boot();
      // Registers gems as a premium resource in the catalog, for the resource events sent further
      // down.
      Resolve<Zaltanix.Game.GameStaticModel>().resources["gems"] = new ResourceStaticModel { id = "gems", premium = true };
      var analytics = Resolve<IAnalyticsProvider>();
      ClearSent();

      // A design event reaches GameAnalytics only. Its categories are joined before the id with
      // colons, and its value follows: "PVP" with "PVP_ATTACK" and 2f gives "design PVP:PVP_ATTACK
      // 2". The arena parameter does not appear in the record.
      Assert.True(analytics.SendEvent(new DesignEvent("PVP_ATTACK", new Dictionary<string, string> { { "arena", "1" } }, new List<string> { "PVP" }, 2f)));
      Assert.Equal(new[] { "design PVP:PVP_ATTACK 2" }, GameAnalytics.sent);
      Assert.Empty(FB.sent);
      Assert.Empty(AppsFlyer.sent);

      ClearSent();
      // GameAnalytics receives the amount in cents (1.99 becomes 199) and the item with "&"
      // written as "And" and spaces dropped ("Pack & more" becomes "PackAndmore"). Facebook and
      // AppsFlyer receive the price as given.
      analytics.SendEvent(new BusinessEvent("Gems", "Pack & more", 1.99f, "EUR", "shop", "receipt", "sig"));
      Assert.Equal(new[] { "business EUR 199 Gems PackAndmore shop" }, GameAnalytics.sent);
      Assert.StartsWith("purchase 1.99 EUR", FB.sent.Single());
      Assert.StartsWith("af_purchase ", AppsFlyer.sent.Single());
      Assert.Contains("af_revenue=1.99", AppsFlyer.sent.Single());

      ClearSent();
      // A Substraction is recorded as a Sink and an Addition as a Source. For the pair, AppsFlyer
      // gets a single af_spent_credits call and Facebook gets one call.
      analytics.SendEvent(new ResourceEvent(ResourceEvent.EType.Substraction, "Boost", "b1", 5, "gems"));
      analytics.SendEvent(new ResourceEvent(ResourceEvent.EType.Addition, "Boost", "b1", 5, "gems"));
      Assert.Equal(new[] { "resource Sink gems 5 Boost b1", "resource Source gems 5 Boost b1" }, GameAnalytics.sent);
      Assert.Single(FB.sent);
      Assert.Equal("af_spent_credits af_price=5,af_content_type=Boost,af_content_id=b1", AppsFlyer.sent.Single());

      ClearSent();
      // Error and video-ad events stay within GameAnalytics; the video event becomes a design
      // event of the form action:provider:placement:VIDEO.
      analytics.SendEvent(new ErrorEvent("E1", ErrorEvent.ESeverity.Warning, "bad"));
      analytics.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.Saw, "shop", "SSONIC"));
      Assert.Equal(new[] { "error Warning bad", "design Saw:SSONIC:shop:VIDEO" }, GameAnalytics.sent);
      Assert.Empty(FB.sent);
      Assert.Empty(AppsFlyer.sent);
    }

    [Fact]
    public void TrackingOffSendsNothingOutsideDebugBuilds()
    {
      Game.Boot();
      var settings = Resolve<AnalyticsSettings>();
      // Turns the private development flag off by reflection. The event below is still reported as
      // sent, yet nothing reaches GameAnalytics.
      typeof(AnalyticsSettings).GetField("_analyticsInDevelopmentEnabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, false);
      ClearSent();
      Assert.True(Resolve<IAnalyticsProvider>().SendEvent(new ErrorEvent("E1", ErrorEvent.ESeverity.Info, "x")));
      Assert.Empty(GameAnalytics.sent);
      try
      {
        // With the debug flag cleared, the settings report analytics and test-purchase analytics
        // as enabled. Debug.isDebugBuild is static, so finally restores it for later tests.
        Debug.isDebugBuild = false;
        Assert.True(settings.areAnalyticsEnabled);
        Assert.True(settings.areTestPurchaseAnalyticsEnabled);
      }
      finally { Debug.isDebugBuild = true; }
    }

    /// <summary>
    /// Builds a scene named Hack that holds a SettingsHack pointing at hack, plus an inactive
    /// object with a SceneContext and an installer bound to asset. The object is activated only
    /// after the installer is in Installers, so the context sees the installer when it wakes.
    /// Returns whatever that container resolves one step after loading.
    /// </summary>
    static AnalyticsSettings InstalledSettings(AnalyticsSettings asset, AnalyticsSettings hack)
    {
      SceneManager.AddBuilder("Hack", () =>
      {
        new GameObject("SettingsHack").AddComponent<SettingsHack>().analyticsSettings = hack;
        var go = new GameObject("HackContext");
        go.SetActive(false);
        var context = go.AddComponent<Zenject.SceneContext>();
        var installer = go.AddComponent<DIAnalyticsControllerInstaller>();
        installer.analyticsSettings = asset;
        context.Installers.Add(installer);
        go.SetActive(true);
      });
      SceneManager.LoadScene("Hack");
      Engine.Step();
      return GameObject.Find("HackContext").GetComponent<Zenject.SceneContext>().Container.Resolve<AnalyticsSettings>();
    }

    [Fact]
    public void ASettingsHackReplacesTheAssetInDebugBuildsOnly()
    {
      Game.Boot();
      var asset = ScriptableObject.CreateInstance<AnalyticsSettings>();
      var hack = ScriptableObject.CreateInstance<AnalyticsSettings>();
      // In a debug build the hack replaces the asset; outside one, the installer keeps its asset.
      Assert.Same(hack, InstalledSettings(asset, hack));
      try
      {
        Debug.isDebugBuild = false;
        Assert.Same(asset, InstalledSettings(asset, hack));
      }
      finally { Debug.isDebugBuild = true; }
    }

    [Fact]
    public void TestAnalyticsButtonsSendTheirSampleEvents()
    {
      Game.Boot();
      SceneManager.LoadScene(Services.TestAnalytics);
      // Two steps let the TestAnalytics scene start before its buttons are clicked.
      Engine.Steps(2);
      ClearSent();
      foreach (var button in new[] { "SendErrorEvent", "SendResourceEvent", "SendBusinessEvent", "SendDesignEvent" })
        Program.Run("click " + button);
      Assert.True(Game.Logged("Error event sent"));
      Assert.True(Game.Logged("Resource event sent"));
      Assert.True(Game.Logged("Business event sent"));
      Assert.True(Game.Logged("Design event sent"));
      // The expected records follow the click order.
      Assert.Equal(new[] { "error Info This is an error example", "resource Sink Gold 100 Weapons Sword of Fire",
        "business Gems 10000 GEMS GEMS_PACK_100 ", "design CATEGORY_A:CATEGORY_B:DESIGN 10" }, GameAnalytics.sent);
    }

    // ---- Rewarded video

    [Fact]
    public void BootStartsTheVideoProviderAndPreloadsAVideo()
    {
      var kernel = Game.Boot();
      // Boot completes its task list, starts the video agent with its app key and records an
      // Available design event.
      Assert.True(kernel.tasks.bootCompleted);
      Assert.Equal("zaltanix-ios", Supersonic.Agent.appKey);
      Assert.Contains("design Available:Statistics:VIDEO", GameAnalytics.sent);
    }

    [Fact]
    public void ShowVideoRewardsUntilTheDailyCap()
    {
      Game.Boot();
      // With a daily cap of one, the first video is shown and counted. The second is refused with
      // a MaxVideos event, and preloading is refused too, so the agent's shown count stays at one.
      Configure(true, 1);
      var videos = Resolve<VideoAdSystem>();
      ClearSent();
      bool? shown = null;
      videos.ShowVideo("shop", ok => shown = ok);
      Assert.True(shown);
      Assert.Equal(1, videos.watchedVideos);
      Assert.Equal(1, Supersonic.Agent.shown);
      Assert.Contains("design Saw:SSONIC:shop:VIDEO", GameAnalytics.sent);

      videos.ShowVideo("shop", ok => shown = ok);
      Assert.False(shown);
      Assert.Contains("design MaxVideos:Statistics:VIDEO", GameAnalytics.sent);
      bool? preloaded = null;
      videos.PreloadVideo(ok => preloaded = ok);
      Assert.False(preloaded);
      Assert.Equal(1, Supersonic.Agent.shown);
    }

    [Fact]
    public void VideoCountResetsOnANewDayAndDisabledVideosRefuse()
    {
      Game.FreshPrefs();
      // Stores five watched videos and a reset date one day old, in seconds since the Unix epoch.
      // Booting with the prefs kept then zeroes the count because a new day has begun.
      PlayerPrefs.SetInt("VideoAdSystem_watchedVideos", 5);
      PlayerPrefs.SetInt("VideoAdSystem_lastWatchedVideosResetDate", (int)(System.DateTime.UtcNow.AddDays(-1) - new System.DateTime(1970, 1, 1)).TotalSeconds);
      Game.Boot(keepPrefs: true);
      // With videos disabled, ShowVideo calls back false even after the count reset, and the agent
      // shows nothing.
      Configure(false, 3);
      var videos = Resolve<VideoAdSystem>();
      Assert.Equal(0, videos.watchedVideos);
      bool? shown = null;
      videos.ShowVideo("shop", ok => shown = ok);
      Assert.False(shown);
      Assert.Equal(0, Supersonic.Agent.shown);
    }
  }
}
