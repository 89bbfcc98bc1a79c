namespace Zaltanix.Core.Game.AssetsProviders
{
    /// <summary>
    /// When a loaded asset is released: on the next ExitSceneEvent, or only by UnloadResource.
    /// </summary>
    public enum CleanType
    {
        ON_EXIT_SCENE,
        MANUAL
    }
}
