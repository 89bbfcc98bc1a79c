using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A view seen without its model type, as pools and controllers of any model see it.
    /// </summary>
    public interface IUpdatableView
    {
        GameObject GameObject { get; }

        IModel BaseModel { get; }

        void UpdateView(IModel model);

        void Clean();
    }
}
