using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Data;
using UnityEngine;

namespace Zaltanix.Zombies.Systems
{
    /// <summary>
    /// Plays the scene's one-shot effects by name ("FX_BuildRoom", "FX_LevelUpBar"...), each taken
    /// from the pool of that name and given back when it stops.
    /// </summary>
    public class OneShotFXSystem : MonoBehaviour
    {
        public PoolByType effects;

        /// <summary>
        /// Null when no pool has this name.
        /// </summary>
        public OneShotFx Provide(string name)
        {
            ObjectPool pool = effects.FindPool(name);
            if (pool == null)
            {
                Debug.LogWarning("OneShotFXSystem: no effect named " + name);
                return null;
            }

            OneShotFx fx = pool.Provide().GetComponent<OneShotFx>();
            fx.pool = pool;
            return fx;
        }

        public OneShotFx Play(string name, Vector3 position)
        {
            OneShotFx fx = Provide(name);
            if (fx != null)
            {
                fx.transform.position = position;
                fx.Play();
            }
            return fx;
        }
    }
}
