/*
 * Pairs a player prefab with the transform it should be spawned at.
 */
using System;
using UnityEngine;

namespace YeetDrinkDown
{
    [Serializable]
    public class PlayerSpawnConfig
    {
        public GameObject playerPrefab;
        public Transform spawnTransform;
    }
    
}
