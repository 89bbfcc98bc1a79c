using UnityEngine;

namespace Zaltanix.Zombies.Utils
{
    /// <summary>
    /// Keeps a still picture of what this camera sees, for the full-screen menus to lie over. The
    /// picture goes through the camera's image effects (the blur).
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class SnapshotCamera : MonoBehaviour
    {
        public RenderTexture Snapshot { get; private set; }

        public void TakeSnapshot()
        {
            var snapshotCamera = GetComponent<Camera>();
            Snapshot = new RenderTexture(Screen.width, Screen.height, 24);
            snapshotCamera.targetTexture = Snapshot;
            snapshotCamera.Render();
            snapshotCamera.targetTexture = null;
        }
    }
}
