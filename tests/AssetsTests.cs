/*
 * Tests of asset lookup. The asset provider looks a name up first in a catalog bundle, then in the
 * sprite atlas, then in the Resources folder. Loads tied to the scene are released on scene exit,
 * while manual loads stay until they are unloaded. A missing atlas and a bundle that fails to
 * download both fall back to Resources. BootWithBundle sets up the shared state: the catalog
 * bundle, a PlayerPrefs entry mapping the asset to it, and a served bundle whose factory records
 * what it made in served. Dispose clears those PlayerPrefs entries. Liveness is checked with
 * Unity's overloaded == null, which is true once the object is destroyed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Bundles;
using Zaltanix.Core.Game.Kernel.Event;
using Zaltanix.Host;
using Zaltanix.Messaging;
using zaltanix.corebase;
using Object = UnityEngine.Object;
using static ZaltanixTests.ServicesHelpers;

namespace ZaltanixTests
{
  public class AssetsTests : IDisposable
  {
    const string Url = "http://cdn.invalid/bundles/icons";
    /// <summary>
    /// The last object the served bundle produced. Tests compare against it to tell a bundle load
    /// from a Resources load and to see whether it has been destroyed.
    /// </summary>
    GameObject served;

    /// <summary>Boots, then puts goldIcon in a bundle of the catalog, as a content update would.</summary>
    IAssetProvider BootWithBundle()
    {
      Game.Boot();
      Resolve<Zaltanix.Game.GameStaticModel>().bundles["icons"] = JsonConvert.DeserializeObject<BundleModel>(
        "{\"id\":\"icons\",\"url\":\"" + Url + "\",\"hash\":\"00ff\",\"crc\":0}");
      // The key is the lowercase asset name and the value is the bundle id; this entry sends
      // goldIcon requests to the icons bundle.
      PlayerPrefs.SetString("goldicon", "icons");
      AssetBundle.Serve(Url, new Dictionary<string, Func<Object>> { { "goldicon", () => served = UnityEngine.Assets.Prefab("goldIcon") } });
      return Resolve<IAssetProvider>();
    }

    /// <summary>
    /// Removing both keys stops the bundle mapping from carrying over into later tests.
    /// </summary>
    public void Dispose() { PlayerPrefs.DeleteKey("goldicon"); PlayerPrefs.DeleteKey("redgoldicon"); }

    [Fact]
    public void ResourcesComeFromBundleThenAtlasThenResources()
    {
      var assets = BootWithBundle();
      var coin = new Sprite { name = "coin" };
      var atlas = Resources.Load<Atlas>("SpriteAtlas");
      atlas.AddSprite("coin", coin);
      // A sprite of the name does not stand for a prefab of it.
      atlas.AddSprite("redGoldIcon", new Sprite { name = "redGoldIcon" });
      atlas.Setup();

      var gold = assets.ProvideResourceByName<GameObject>("goldIcon");
      Assert.Same(served, gold);
      Assert.NotSame(Resources.Load<GameObject>("goldIcon"), gold);
      Assert.Same(coin, assets.ProvideResourceByName<Sprite>("coin"));
      Assert.Same(coin, ((IProvideFromAtlas)assets).ProvideSpriteFromAtlasByName("coin"));
      Assert.Same(Resources.Load<GameObject>("redGoldIcon"), assets.ProvideResourceByName<GameObject>("redGoldIcon"));
      Assert.Null(assets.ProvideResourceByName<GameObject>("nothing"));

      // A second, MANUAL request returns the object already loaded.
      Assert.Same(gold, assets.ProvideResourceByName<GameObject>("goldIcon", false, CleanType.MANUAL));
      // Two loads were made, so the first unload leaves the object alive and the second destroys
      // it. A third unload finds nothing and returns false.
      Assert.True(assets.UnloadResource("goldIcon(Clone)"));
      Assert.True(gold != null);
      Assert.True(assets.UnloadResource("goldIcon"));
      Assert.True(gold == null);
      Assert.False(assets.UnloadResource("goldIcon"));
    }

    [Fact]
    public void ExitSceneReleasesOnlyTheSceneLoads()
    {
      var assets = BootWithBundle();
      var gold = assets.ProvideResourceByName<GameObject>("goldIcon");
      assets.ProvideResourceByName<GameObject>("goldIcon", false, CleanType.MANUAL);
      // Exiting the scene releases only the default load; the MANUAL load keeps the object alive
      // until UnloadResource.
      Resolve<IMessageBus>().Notify<ExitSceneEvent>(new ExitSceneEvent());
      Assert.True(gold != null);
      assets.UnloadResource("goldIcon");
      Assert.True(gold == null);
    }

    /// <summary>Without an atlas, and with a bundle that fails to download, resources come from the Resources folder.</summary>
    [Fact]
    public void AMissingAtlasIsLoggedAndSkippedAndSoIsABundleThatFailsToDownload()
    {
      Game.Boot();
      Resolve<Zaltanix.Game.GameStaticModel>().bundles["gone"] = JsonConvert.DeserializeObject<BundleModel>(
        "{\"id\":\"gone\",\"url\":\"" + Url + "/gone\",\"hash\":\"00ff\",\"crc\":0}");
      PlayerPrefs.SetString("redgoldicon", "gone");
      // The atlas resource now loads as null, which makes the newly built AssetManager log that
      // the atlas is missing.
      Resources.Add("SpriteAtlas", () => null);
      var assets = Zenject.ProjectContext.Instance.Container.Instantiate<AssetManager>();
      Assert.True(Game.Logged("#AssetManager# Atlas is not created!"));
      Assert.Null(assets.ProvideSpriteFromAtlasByName("coin"));
      // redgoldicon maps to the gone bundle, whose download fails, so the object still comes from
      // Resources.
      Assert.NotNull(assets.ProvideResourceByName<GameObject>("redGoldIcon"));
    }

    [Fact]
    public void AtlasTesterLoadsOnTimeAndItsKeysUnload()
    {
      BootWithBundle();
      SceneManager.LoadScene(Services.AtlasTester);
      Engine.Step();
      var parent = GameObject.Find("Loaded").transform;
      Engine.Steps(400);
      // After 400 frames the tester has loaded two children, the second being the bundle's
      // goldIcon clone.
      Assert.Equal(2, parent.childCount);
      Assert.Equal("goldIcon(Clone)", parent.GetChild(1).name);
      Input.PressKey(KeyCode.Alpha2);
      Engine.Steps(2);
      Assert.True(served != null);
      // A second press of key 2 destroys the served object; after 160 more frames it is back, and
      // key 1 destroys it again.
      Input.PressKey(KeyCode.Alpha2);
      Engine.Steps(2);
      Assert.True(served == null);
      Engine.Steps(160);
      Assert.True(served != null);
      Input.PressKey(KeyCode.Alpha1);
      Engine.Steps(2);
      Assert.True(served == null);
    }

    [Fact]
    public void BundleRepositoriesDownloadServeAndUnload()
    {
      BootWithBundle();
      var host = Object.FindObjectOfType<zaltanix.kernel.Kernel>();
      var repositories = new BundleRepositories();
      var errors = new List<object>();
      var icons = repositories.CreateNewBundleRepositoryWithConfig(new RepositoryConfig { monoB = host, bundleName = "icons", url = Url, taskOnError = errors.Add });
      // A second repository with a name already taken returns null.
      Assert.Null(repositories.CreateNewBundleRepositoryWithConfig(new RepositoryConfig { bundleName = "icons" }));
      var missing = repositories.CreateNewBundleRepositoryWithConfig(new RepositoryConfig { monoB = host, bundleName = "missing", url = Url + "2", taskOnError = errors.Add });
      icons.InitializeRepositoryTask().Run();
      missing.InitializeRepositoryTask().Run();
      Engine.Steps(3);

      Assert.True(repositories.IsRepositoryInitializated("icons"));
      Assert.False(repositories.IsRepositoryInitializated("missing"));
      // The bad URL's 404 is passed to taskOnError, and that repository stays uninitialized.
      Assert.Contains("404", errors[0].ToString());
      var gold = repositories.GetResourceFromBundle("icons", "goldicon");
      Assert.Same(served, gold);
      Assert.Equal(new[] { served }, repositories.GetResourcesFromBundle<GameObject>("icons"));
      Assert.Empty(repositories.GetResourcesFromBundleWithComponent<Atlas>("icons"));
      Assert.Equal(0f, repositories.GetBundleProgress("icons"));

      // Freeing the resources drops the repository's lookup while the object itself survives;
      // unloading the repository returns true and clears lookups.
      repositories.FreeBundleResourcesByName("icons");
      Assert.Null(repositories.GetResourceFromBundle<GameObject>("icons", "goldicon"));
      Assert.True(served != null);
      Assert.True(repositories.UnloadRepository("icons"));
      Assert.Null(repositories.GetResourceFromBundle("icons", "goldicon"));
    }
  }
}
