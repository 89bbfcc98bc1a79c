namespace Zaltanix.Core.Game.AssetsProviders
{
    /// <summary>
    /// Gives an asset by name from wherever it is found, and releases it again by name.
    /// </summary>
    public interface IAssetProvider
    {
        T ProvideResourceByName<T>(string name, bool closeBundle = false, CleanType cleanType = CleanType.ON_EXIT_SCENE) where T : UnityEngine.Object;

        bool UnloadResource(string name);
    }
}
