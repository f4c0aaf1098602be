/*
 * Runs a round-based chair game. Start collects this object's children as obstacles and picks the
 * player and chair spawners from the list, then spawns round one and keeps controllers for players
 * 0 to 3 off until the countdown ends. The chair spawner calls HandleRoundOver once every chair is
 * taken. That call advances the round counter and then does one of two things: it plays a wipe
 * transition that steals random active obstacles and respawns every spawner while the screen is
 * covered, or, past maxRounds, it shows the end screen and asks VampireGameManager for the next
 * step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrareNix.MapElement;
using Rewired;
using UnityEngine;
using UnityEngine.Serialization;
using Utility.Manager;

namespace BrareNix
{
    public class BrareNixGameManager : SingletonMonoBehaviour<BrareNixGameManager>, IGameManager
    {
        public List<BaseSpawner> spawners;
        public UI.Countdown countdownUi;
        public int maxRounds = 3;
        public UIWiper uiWiper;
        public int removedObstaclePerRound = 2;
        public float delayBeforeRoundTransition = 1;
        public GameEnd gameEnd;

        /// <summary>
        /// Starts at 1, only ever increases, and is passed to every spawner's Spawn.
        /// </summary>
        private int _currentRound = 1;
        private List<Obstacle> _obstacles;
        private PlayerSpawner _playerSpawner;
        private ChairSpawner _chairSpawner;
        private void Start()
        {
            SetupGame();
            LoadRound();

            RewiredUtility.SetPlayersControllerActive(false, 0, 1, 2, 3);

            // The controllers come back only when the countdown's done event fires.
            countdownUi.StartCountdown().AddListener(() => { RewiredUtility.SetPlayersControllerActive(true, 0, 1, 2, 3); });
        }

        public void CleanupManager()
        {
            RewiredUtility.SetPlayersControllerActive(true, 0, 1, 2, 3);
        }

        public Chair GetClosestActiveChairToPosition(Vector3 worldPosition)
        {
            return _chairSpawner.FindClosestActiveChairToPosition(worldPosition);
        }

        public List<Chair> GetCurrentlyActiveChairs()
        {
            return _chairSpawner.CurrentlyActiveChairs;
        }

        [ContextMenu("HandleRoundOver")]
        public void HandleRoundOver()
        {
            _currentRound++;
            // Example with maxRounds 3: the end of round 3 raises the counter to 4, which ends the
            // game instead of starting a transition.
            if (_currentRound > maxRounds)
            {
                AkSoundEngine.PostEvent("Round_end_03", gameObject);
                StartCoroutine(TriggerNextGame());
                return;
            }
            
            // Only entering rounds 2 and 3 has a round-end sound; other rounds up to maxRounds
            // play none.
            switch (_currentRound)
            {
                case 2:
                    AkSoundEngine.PostEvent("Round_end_01", gameObject);
                    break;
                case 3:
                    AkSoundEngine.PostEvent("Round_end_02", gameObject);
                    break;
            }
            
            StartCoroutine(AnimateBetweenScreen());
        }

        private void SetupGame()
        {
            _obstacles = new List<Obstacle>();
            // Each direct child is treated as an obstacle, so every child is expected to carry an
            // Obstacle component.
            foreach (Transform item in transform)
            {
                _obstacles.Add(item.gameObject.GetComponent<Obstacle>());
            }

            foreach (var spawner in spawners)
            {
                // The type check is exact, so a subclass of either spawner is not picked up; if
                // several match, the last one in the list wins.
                if (spawner.GetType() == typeof(PlayerSpawner))
                {
                    _playerSpawner = (PlayerSpawner)spawner;
                }
                if (spawner.GetType() == typeof(ChairSpawner))
                {
                    _chairSpawner = (ChairSpawner)spawner;
                }
            }
        }

        private IEnumerator TriggerNextGame()
        {
            // Spawn(3) destroys the current chairs and places a single chair for the final screen.
            _chairSpawner.Spawn(3);
            RewiredUtility.SetPlayersControllerActive(false, 0, 1, 2, 3);
            gameEnd.TriggerEndGameUI();
            yield return new WaitForSeconds(delayBeforeRoundTransition);
            VampireGameManager.Instance.TriggerNextStep();
        }
        
        private IEnumerator AnimateBetweenScreen()
        {
            RewiredUtility.SetPlayersControllerActive(false, 0, 1, 2, 3);
            // The taken chairs stay until the respawn, so the round-over check waits for it.
            _chairSpawner.enabled = false;
            
            yield return new WaitForSeconds(delayBeforeRoundTransition);
            var delay = uiWiper.TriggerWipe();
            // Obstacles are removed and the round respawned halfway through the wipe, while the
            // screen is covered.
            yield return new WaitForSeconds(delay * 0.5f);
            
            RemoveObstacles();
            LoadRound();
            _chairSpawner.enabled = true;
            yield return new WaitForSeconds(delay * 0.5f);

            RewiredUtility.SetPlayersControllerActive(true, 0, 1, 2, 3);
        }

        private void RemoveObstacles()
        {
            // Sorting on fresh GUIDs shuffles the obstacles that are still active, and Take keeps
            // up to removedObstaclePerRound of them. Example: 2 active obstacles with a setting of
            // 3 steals just those 2.
            var obstaclesToSteal = _obstacles
                .Where(x => x.gameObject.activeInHierarchy)
                .OrderBy(x => Guid.NewGuid())
                .Take(removedObstaclePerRound);

            foreach (var obstacle in obstaclesToSteal)
            {
                obstacle.Steal();
            }
        }

        private void LoadRound()
        {
            // Obstacles are reset only for round one, so the steals pile up across the later
            // rounds.
            if(_currentRound == 1)
            {
                _obstacles.ForEach(x => x.Reset());
            }

            foreach (var baseSpawner in spawners)
            {
                // Every spawner, the player and chair spawners included, is called again with the
                // current round number.
                baseSpawner.Spawn(_currentRound);
            }
        }
    }
}
