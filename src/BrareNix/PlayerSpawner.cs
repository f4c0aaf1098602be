/*
 * Creates one player per prefab on the first Spawn call. Later calls reset and teleport those same
 * players instead of creating new ones. Each new player is stored in MetaGameManager's
 * PlayerObjects under its id, and each reset makes the player active, hides the food display,
 * zeroes the score, and sets the player standing with input allowed.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility.Manager;
using Utility.Stats;

namespace BrareNix
{
    public class PlayerSpawner : BaseSpawner
    {
        public List<GameObject> playerPrefabs;
        public List<Transform> spawnLocations;

        public bool overridePlayerId;
        public int playerId;
        
        private List<BrareNixPlayerController> _currentPlayers = new ();
        private List<BrareNixPlayerStats> _currentPlayerStats = new ();
        
        public override void Spawn(int round)
        {
            // The first call creates the players, whatever the round. Prefab i spawns at location
            // i, so spawnLocations needs at least as many entries as playerPrefabs.
            if (_currentPlayers.Count == 0)
            {
                var statsManager = StatsManager.Instance;
                var metaGameManager = MetaGameManager.Instance;
                
                for (var i = 0; i < playerPrefabs.Count; i++)
                {
                    var player = Instantiate(playerPrefabs[i], spawnLocations[i].position, spawnLocations[i].rotation).GetComponent<BrareNixPlayerController>();
                    
                    if (overridePlayerId)
                    {
                        // Gives every spawned player the same id; the last one spawned holds it
                        // in PlayerObjects.
                        player.playerID = playerId;
                    }
                    
                    _currentPlayers.Add(player);
                    metaGameManager.PlayerObjects[player.playerID] = player.gameObject;
                    _currentPlayerStats.Add(statsManager.GetPlayerStats<BrareNixPlayerStats>(player.playerID));
                    
                    ResetStats(player);
                }
            }
            else
            {
                // Walks the players; spawnLocations may hold more entries than there are players.
                for (var i = 0; i < _currentPlayers.Count; i++)
                {
                    var playerController = _currentPlayers[i];
                    ResetStats(playerController);
                    playerController.TeleportTo(spawnLocations[i]);
                }
            }
        }

        private static void ResetStats(BrareNixPlayerController brareNixPlayer)
        {
            var brareNixPlayerGameObject = brareNixPlayer.gameObject;
            brareNixPlayerGameObject.SetActive(true);
            brareNixPlayerGameObject.GetComponent<PlayerFoodController>().DisableSprite();
            // Stats are looked up by id, so with overridePlayerId every player resets the same
            // asset.
            var stats = StatsManager.Instance.GetPlayerStats<BrareNixPlayerStats>(brareNixPlayer.playerID);
            stats.hasFood = false;
            stats.currentScore = 0;
            // The IsSitting setter fires ScoreChanged only for true, so standing the player up
            // here plays no eat effect.
            stats.IsSitting = false;
            stats.isInputAllowed = true;
        }
    }
}
