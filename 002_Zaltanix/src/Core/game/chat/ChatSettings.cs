using UnityEngine;

namespace zaltanix.core.game.chat
{
    /// <summary>
    /// Chat settings asset.
    /// </summary>
    public class ChatSettings : ScriptableObject
    {
        public int MaxMessageLength = 140;

        /// <summary>
        /// Seconds between two reads of new messages.
        /// </summary>
        public float RefreshInterval = 5f;
    }
}
