using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    /// <summary>
    /// The runtime objects of one kind, by id. Find gives null for an unknown id.
    /// </summary>
    public interface IWarehouse<T> : IEnumerable<T>
    {
        T Find(string id);
        void Register(string id, T item);
        void Unregister(string id);
        void Clear();
        void ResolveAllReferences();
    }
}
