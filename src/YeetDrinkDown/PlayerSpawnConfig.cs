using System;
using Rewired;
using UnityEngine;
using Rewired.UI.ControlMapper;
using Utility.Interaction;
using Utility.Manager;
using Utility.Manager.Stats;

namespace YeetDrinkDown
{
    /// <summary>
    /// Pairs a player prefab with the place it spawns.
    /// </summary>
    [Serializable]
    public class PlayerSpawnConfig
    {
        public GameObject playerPrefab;
        public Transform spawnTransform;
    }
    
}
