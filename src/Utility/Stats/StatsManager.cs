/*
 * Singleton holding the configured stats asset for each player id. GetPlayerStats returns the
 * first entry with that id, cast to the requested stats type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Utility.Stats
{
    [System.Serializable]
    public class StatsConfig
    {
        public int playerId;

        public BaseStats stats;
    }

    public class StatsManager : MonoBehaviour
    {
        public List<StatsConfig> playerStats;

        public static StatsManager Instance { get; private set; }

        void Awake()
        {
            if(Instance != null && Instance != this)
            {
                // Only this duplicate component is destroyed, not its GameObject.
                Destroy(this);
            }
            else
            {
                Instance = this;
            }
        }

        public T GetPlayerStats<T>(int playerId) where T : BaseStats
        {
            // No matching id throws from First, and an asset of another type throws
            // InvalidCastException.
            return (T)playerStats.Where(x => x.playerId == playerId).First().stats;
        }
    }
}
