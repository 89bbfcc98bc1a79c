/*
 * Registers the analytics graph with Zenject: the three providers as singletons,
 * IAnalyticsProvider resolved to AnalyticsController, and the AppsFlyer and analytics settings
 * assets from inspector fields.
 */
using Zaltanix.Analytics.Settings;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Analytics
{
	public class DIAnalyticsControllerInstaller : MonoInstaller
	{
		public AnalyticsSettings analyticsSettings;
		public AppsFlyerSettings appsFlyerSettings;

		public override void InstallBindings()
		{
			Container.Bind<GameAnalyticsProvider>().AsSingle();
			Container.Bind<FacebookAnalyticsProvider>().AsSingle();
			Container.Bind<AppsFlyerAnalyticsProvider>().AsSingle();
			Container.Bind<AppsFlyerSettings>().FromInstance(appsFlyerSettings).AsSingle();
			Container.Bind<IAnalyticsProvider>().To<AnalyticsController>().AsSingle();
			BindAnalyticsSettings();
		}

		void BindAnalyticsSettings()
		{
			// In the editor or a debug build, a SettingsHack object found in the scene with its
			// own settings asset takes precedence. Otherwise, or in a release build, the inspector
			// asset is bound, and every provider receives that same single instance.
			if (Application.isEditor || Debug.isDebugBuild) {
				var settingsHack = FindObjectOfType<SettingsHack>();
				if (settingsHack != null && settingsHack.analyticsSettings != null) {
					Container.Bind<AnalyticsSettings>().FromInstance(settingsHack.analyticsSettings).AsSingle();
					return;
				}
			}

			Container.Bind<AnalyticsSettings>().FromInstance(analyticsSettings).AsSingle();
		}
	}
}
