/*
 * Gives a sprite by name, taken from a sprite atlas.
 */
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders
{
    public interface IProvideFromAtlas
    {
        Sprite ProvideSpriteFromAtlasByName(string name);
    }
}
