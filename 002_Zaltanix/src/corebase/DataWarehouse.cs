using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.Base.Warehouses;

namespace zaltanix.corebase
{
    /// <summary>
    /// A warehouse kept in a dictionary by id. Registering an id twice throws. ResolveAllReferences
    /// asks the subclass to link each object to the others it refers to, and logs those it could not.
    /// </summary>
    public abstract class DataWarehouse<T> : IWarehouse<T>
    {
        protected Dictionary<string, T> _data = new Dictionary<string, T>();

        public DataWarehouse()
        {
        }

        public T Find(string id)
        {
            T item;
            _data.TryGetValue(id, out item);
            return item;
        }

        public void Register(string id, T item)
        {
            _data.Add(id, item);
        }

        public void Unregister(string id)
        {
            _data.Remove(id);
        }

        public void Clear()
        {
            _data.Clear();
        }

        public void ResolveAllReferences()
        {
            foreach (var pair in _data)
            {
                if (!ResolveReferences(pair.Value))
                {
                    Debug.LogError("UNRESOLVED REFERENCES IN " + typeof(T).Name + " " + pair.Key);
                }
            }
        }

        protected abstract bool ResolveReferences(T model);

        public IEnumerator<T> GetEnumerator()
        {
            return _data.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
