using zaltanix.gameeditor;
using Zenject;

/// <summary>
/// Binds the layout settings of the debug overlay, which GameEditor injects.
/// </summary>
public class DIGameEditorInstaller : MonoInstaller
{
    public GameEditorSettings settings;

    public override void InstallBindings()
    {
        Container.Bind<GameEditorSettings>().FromInstance(settings).AsSingle();
    }
}
