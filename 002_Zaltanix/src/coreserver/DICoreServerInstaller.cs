/*
 * Zenject installer for the server layer. Unity fills the two inspector fields, and
 * InstallBindings turns them and the server types into container bindings that other classes of
 * the layer receive by injection.
 */
using Zenject;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.buildingservice;
using zaltanix.coreserver.calls.inapp;
using zaltanix.coreserver.calls.inventoryService;
using zaltanix.coreserver.calls.quests;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.engine;
using Zaltanix.Zombies.Calls.CharacterService.Calls;

/// <summary>
/// Binds the server settings asset, the server clock, the web engine that sends the calls, and
/// the calls: each CallCreator factory is built at once (NonLazy) so it registers with CallFactory;
/// the calls that are resolved directly are bound transient.
/// </summary>
public class DICoreServerInstaller : MonoInstaller
{
	/// <summary>
	/// Assigned in the inspector; the container hands this same asset to every consumer.
	/// </summary>
	public CoreServerSettings settings;
	/// <summary>
	/// Scene component bound under its interface, so callers depend only on IWebCallEngine.
	/// </summary>
	public WebCallEngine webCallEngine;

	public override void InstallBindings()
	{
		Container.Bind<CoreServerSettings>().FromInstance(settings).AsSingle();
		// Binding both types to one single instance lets Zenject tick the same clock that
		// consumers inject.
		Container.Bind(typeof(ServerTimeController), typeof(ITickable)).To<ServerTimeController>().AsSingle();
		Container.Bind<IWebCallEngine>().FromInstance(webCallEngine).AsSingle();
		// One shared CallFactory, so every factory built below works with the same instance.
		Container.Bind<CallFactory>().AsSingle();

		Container.BindFactory<CallLogin, CallLogin.Factory>().NonLazy();
		Container.BindFactory<CallEcho, CallEcho.Factory>().NonLazy();
		Container.BindFactory<CallBoost, CallBoost.Factory>().NonLazy();
		Container.BindFactory<CallCancelLevelUp, CallCancelLevelUp.Factory>().NonLazy();
		Container.BindFactory<CallCollect, CallCollect.Factory>().NonLazy();
		Container.BindFactory<CallUserConvertResource, CallUserConvertResource.Factory>().NonLazy();
		Container.BindFactory<CallUserUpdateToken, CallUserUpdateToken.Factory>().NonLazy();
		Container.BindFactory<CallRefreshRanking, CallRefreshRanking.Factory>().NonLazy();
		Container.BindFactory<CallQuestsClaim, CallQuestsClaim.Factory>().NonLazy();
		Container.BindFactory<CallQuestsRefresh, CallQuestsRefresh.Factory>().NonLazy();

		// Transient: each resolve gives a fresh call object, so no state carries over between two
		// sends.
		Container.Bind<CallCraftItem>().AsTransient();
		Container.Bind<CallMove>().AsTransient();
		Container.Bind<CallSwap>().AsTransient();
		Container.Bind<CallRemove>().AsTransient();
		Container.Bind<CallImproveItem>().AsTransient();
		Container.Bind<CallInApp>().AsTransient();
		Container.Bind<CallTestTid>().AsTransient();
		Container.Bind<CallInGame>().AsTransient();
		Container.Bind<CallLevelUp>().AsTransient();
	}
}
