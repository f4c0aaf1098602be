/*
 * Singleton that exposes the serialized game settings asset and a shared map from player id to
 * that player's current GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;
using Utility.Manager;
using Utility.Manager.Stats;

namespace Utility.Manager
{
    public class MetaGameManager : SingletonMonoBehaviour<MetaGameManager>
    {
        [SerializeField] private GameStats gameSettings;
        public GameStats GameSettings => gameSettings;
        public Dictionary<int, GameObject> PlayerObjects { get; set; } = new();
    }
}
