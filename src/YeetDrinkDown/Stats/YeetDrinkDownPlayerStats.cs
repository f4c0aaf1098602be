/*
 * Per-player settings asset for this mini-game: a display name, left and right aim bounds limited
 * in the inspector, and a shooting cooldown.
 */
using UnityEngine;
using Utility.Stats;

namespace YeetDrinkDown.Stats
{
    [CreateAssetMenu(fileName = "YeetDrinkDownPlayerStats", menuName = "Stats/YeetDrinkDownPlayerStats")]
    [System.Serializable]
    public class YeetDrinkDownPlayerStats : BaseStats
    {
        public string displayName = "Player -1";
        
        [Range(-90, 0)] public float aimRangeLeft = -90f;
        [Range(0, 90)] public float aimRangeRight = 90f;
        public float shootCooldown = 5f;
    }
}
