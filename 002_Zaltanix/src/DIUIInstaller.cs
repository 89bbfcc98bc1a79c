/*
 * Zenject installer exposing the assigned UISettings and MenuController instances as singletons
 * for injection.
 */
using zaltanix.ui;
using Zenject;

public class DIUIInstaller : MonoInstaller
{
    public UISettings settings;
    public MenuController menuController;

    public override void InstallBindings()
    {
        Container.Bind<UISettings>().FromInstance(settings).AsSingle();
        Container.Bind<MenuController>().FromInstance(menuController).AsSingle();
    }
}
