using System;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// One pool of a PooledByTypeController and the type key its views are shown for.
    /// </summary>
    [Serializable]
    public class PooledByTypeNode
    {
        public string type;
        public GenericPooledController Pool;
    }
}
