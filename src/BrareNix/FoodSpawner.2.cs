using UnityEngine;

namespace BrareNix
{
    /// <summary>
    /// Food counts for each of the three rounds, indexed by round.
    /// </summary>
    [CreateAssetMenu(fileName = "BrareNixFoodSpawn", menuName = "Spawners/BrareNixFoodSpawn")]
    public class FoodSpawnerStats : ScriptableObject
    {
        public RoundConfig[] configs = new RoundConfig[3];
    }

    [System.Serializable]
    public class RoundConfig
    {
        public int lowFood;
        public int middleFood;
        public int highFood;
    }
}
