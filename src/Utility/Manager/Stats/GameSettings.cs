/*
 * Creatable settings asset holding one serializable config entry per player, with the name, face
 * sprites and colour used to present that player.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utility.Manager.Stats
{
    [CreateAssetMenu(fileName = "GameSettings", menuName = "Stats/GameSettings")]
    public class GameStats : Utility.Stats.BaseStats
    {
        public List<PlayerConfig> playerConfigs;
    }

    [System.Serializable]
    public class PlayerConfig
    {
        public int playerId;
        public string playerName = "Player 1";
        public Sprite sadFace;
        public Sprite happyFace;
        public Color playerColor = Color.red;
    }
}
