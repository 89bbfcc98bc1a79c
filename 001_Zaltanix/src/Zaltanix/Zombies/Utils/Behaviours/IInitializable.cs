namespace Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// A component its owner prepares on demand (before painting it), once.
    /// </summary>
    public interface IInitializable
    {
        bool IsInitialized { get; }
        void Initialize();
    }
}
