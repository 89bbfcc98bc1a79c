using UnityEngine;

namespace Zaltanix.Zombies.UI.Widgets
{
    /// <summary>
    /// A piece of UI that prepares itself before its first frame and cleans up when destroyed.
    /// </summary>
    public abstract class Widget : MonoBehaviour
    {
        protected abstract void InitializeWidget();

        protected abstract void CleanWidget();

        private void Start()
        {
            InitializeWidget();
        }

        private void OnDestroy()
        {
            CleanWidget();
        }
    }
}
