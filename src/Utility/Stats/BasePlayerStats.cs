/*
 * Minimal stats asset that stores only a player id.
 */
using UnityEngine;

namespace Utility.Stats
{
    [CreateAssetMenu(fileName = "BasePlayerStats", menuName = "Stats/BasePlayerStats")]
    public class BasePlayerStats : BaseStats
    {
        public int playerId;
    }
}
