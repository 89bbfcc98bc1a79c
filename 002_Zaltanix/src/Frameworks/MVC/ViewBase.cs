using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Receives Unity's OnDestroy message for View, whose event takes that name.
    /// </summary>
    public abstract class ViewBase : MonoBehaviour
    {
        private void OnDestroy()
        {
            OnViewDestroyed();
        }

        protected abstract void OnViewDestroyed();
    }
}
