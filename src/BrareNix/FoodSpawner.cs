/*
 * Places each round's low, medium and high score food prefabs on random spawn points. Spawn clears
 * the old food under this object, copies the point list, reads the round's three counts from the
 * config asset and fills the tiers in order low, medium, high. Each placement removes its point
 * from the copy, so no two items share a point within one round.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility.Scoring;
using Random = System.Random;

namespace BrareNix
{
    public class FoodSpawner : BaseSpawner
    {
        [SerializeField]
        private float foodSpawnOffsetY = .55f;

        [SerializeField] private GameObject lowScoreFood;
        [SerializeField] private GameObject mediumScoreFood;
        [SerializeField] private GameObject highScoreFood;
        [SerializeField] private List<Transform> spawnPositions;

        [SerializeField] private FoodSpawnerStats spawnerConfig;

        private RoundConfig[] _roundConfig;
        private int _numberOfLowScoreFood;
        private int _numberOfMediumScoreFood;
        private int _numberOfHighScoreFood;
        private Random _random;
        private List<Transform> _openPositions;

        private void Awake()
        {
            _random = new Random();
            _roundConfig = spawnerConfig.configs;
        }

        public override void Spawn(int round)
        {
            base.Spawn(round);
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
            
            // A fresh copy each round restores every point, while the serialized list itself stays
            // untouched.
            _openPositions = new List<Transform>(spawnPositions);
            // Rounds are numbered from 1, so round 1 reads configs[0]; the three counts together
            // must not exceed the number of spawn points, or indexing the emptied list throws.
            _numberOfLowScoreFood = _roundConfig[round -1].lowFood;
            _numberOfMediumScoreFood = _roundConfig[round -1].middleFood;
            _numberOfHighScoreFood = _roundConfig[round -1].highFood;

            SetPosition(_numberOfLowScoreFood, lowScoreFood);
            SetPosition(_numberOfMediumScoreFood, mediumScoreFood);
            SetPosition(_numberOfHighScoreFood, highScoreFood);
        }

        private void SetPosition(int numberOfScore, GameObject foodObject)
        {
            for (int i = 0; i < numberOfScore; i++)
            {
                var randomPos = _random.Next(_openPositions.Count);
                var position = _openPositions[randomPos].position;
                // Raises the item above the point's transform, by 0.55 units by default.
                position.y += foodSpawnOffsetY;
                Instantiate(foodObject, position, Quaternion.identity, transform);
                _openPositions.RemoveAt(randomPos);
            }
        }
    }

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
