namespace Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// A behaviour its owner initializes before use.
    /// </summary>
    public interface IInitializable
    {
        bool IsInitialized { get; }

        void Initialize();
    }
}
