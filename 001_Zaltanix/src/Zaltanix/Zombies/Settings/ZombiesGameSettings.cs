using zaltanix.corebase;
using UnityEngine;

namespace Zaltanix.Zombies.Settings
{
    /// <summary>
    /// Game-specific settings asset, created from the Zaltanix menu.
    /// </summary>
    [CreateAssetMenu(fileName= "ZombiesGameSettings", menuName="Zaltanix/Zombies Game Settings")]
    public class ZombiesGameSettings : GameSettings
    {
    }
}
