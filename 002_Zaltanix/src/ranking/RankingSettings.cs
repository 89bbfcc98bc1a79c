/*
 * Asset that holds how long a cached ranking stays fresh, in seconds. The default of 30 × 60 is
 * 1800 seconds.
 */
using UnityEngine;

namespace zaltanix.ranking
{
    [CreateAssetMenu(fileName = "RankingSettings", menuName = "Zaltanix/Ranking Settings")]
    public class RankingSettings : ScriptableObject
    {
        [SerializeField]
        protected float             _expirationDuration = 30.0f * 60.0f;
        public float                expirationDuration
        {
            get { return _expirationDuration; }
        }
    }
}
