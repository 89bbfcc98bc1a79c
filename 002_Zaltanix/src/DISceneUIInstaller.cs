/*
 * Zenject installer that binds three scene objects assigned in the Inspector as single instances,
 * so [Inject] fields of those types receive these exact objects.
 */
using zaltanix.ui;
using Zenject;

public class DISceneUIInstaller : MonoInstaller
{
    public MenuProvider menuProvider;
    public PopupBackground popupBackground;
    public zaltanix.input.FilteredInputModule inputModule;

    public override void InstallBindings()
    {
        Container.Bind<MenuProvider>().FromInstance(menuProvider).AsSingle();
        Container.Bind<PopupBackground>().FromInstance(popupBackground).AsSingle();
        Container.Bind<zaltanix.input.FilteredInputModule>().FromInstance(inputModule).AsSingle();
    }
}
