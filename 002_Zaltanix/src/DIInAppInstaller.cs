/*
 * Registers the in-app purchase services with the Zenject container. The Google Play native store,
 * the settings asset and the purchase system are bound to instances assigned in the inspector. The
 * in-game purchase system has no instance and is built by the container.
 */
using UnityEngine;
using Zenject;
using zaltanix.inapp;

public class DIInAppInstaller : MonoInstaller
{
    public InAppSettings settings;
    public InAppSystem inAppSystem;
    public NativeInAppSystemGooglePlay androidInAppSystem;
    public NativeInAppSystemAppStore iOSInAppSystem;
    public NativeInAppSystemOther defaultInAppSystem;

    public override void InstallBindings()
    {
        // Every request for INativeInAppSystem receives the Google Play instance.
        Container
            .Bind<INativeInAppSystem>()
            .To<NativeInAppSystemGooglePlay>()
            .FromInstance(androidInAppSystem).AsSingle();

        Container
            .Bind<InAppSettings>()
            .FromInstance(settings)
            .AsSingle();

        Container
            .Bind<IInAppSystem>()
            .To<InAppSystem>()
            .FromInstance(inAppSystem)
            .AsSingle();

        // With no FromInstance, the container creates a single InGameSystem and shares it for each
        // IInGameSystem request.
        Container
            .Bind<IInGameSystem>()
            .To<InGameSystem>()
            .AsSingle();
    }
}
