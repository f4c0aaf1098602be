/*
 * Runs one timed round of the throwing mini-game. LoadRound respawns the players, resets the timer
 * and locks controllers 0 to 3 until the countdown finishes. The countdown then starts the timer
 * and unlocks input. Update counts the time down, shows it as minutes and seconds, and hands over
 * to the next game step when it reaches zero.
 */
using Rewired;
using UnityEngine;
using TMPro;
using Utility.Manager;

namespace YeetDrinkDown
{
    public class YeetDrinkDownGameManager : SingletonMonoBehaviour<YeetDrinkDownGameManager>, IGameManager
    {
        
        public float roundTime = 120f;
        public TextCountdown textCountdown;
        public TextMeshProUGUI timerText;
        public YeetDrinkDownPlayerSpawner playerSpawner;

        private bool _timerEnabled;
        private float _currentTime;

        private void Start()
        {
            LoadRound();
        }
        
        /// <summary>
        /// With a roundTime of 0, the very first Update ends the round, because _currentTime is
        /// already 0.
        /// </summary>
        private void Update()
        {
            if (_timerEnabled)
            {
                HandleTimer();
            }

            // Exact zero is reached only when HandleTimer clamps it; the round hands off once.
            if (_currentTime == 0)
            {
                enabled = false;
                HandleGameOver();
            }
        }

        public void CleanupManager()
        {
            RewiredUtility.SetPlayersControllerActive(true, 0,1,2,3);
        }

        [ContextMenu("HandleGameOver")]
        private void HandleGameOver()
        {
                VampireGameManager.Instance.TriggerNextStep();
        }

        private void HandleTimer()
        {
            // Counting stops at 0, and any negative overshoot is clamped back to exactly 0.
            if (_currentTime > 0)
            {
                _currentTime -= Time.deltaTime;
            }

            if (_currentTime < 0)
            {
                _currentTime = 0;
            }

            // Shows the time rounded up, so 119.4 s left displays as 02:00 and 0.5 s displays as
            // 00:01. Only exactly 0 displays as 00:00.
            float timerTime = _currentTime;
            if (_currentTime > 0)
            {
                timerTime = _currentTime + 1;
            }

            DisplayTimer(timerTime);
        }

        private void DisplayTimer(float time)
        {
            float minutes = Mathf.FloorToInt(time / 60);
            float seconds = Mathf.FloorToInt(time % 60);

            timerText.text = string.Format("{0:00}:{1:00}",minutes,seconds);
        }

        [ContextMenu("LoadRound")]
        private void LoadRound()
        {
            // Existing players are despawned before new ones spawn, so calling LoadRound again
            // gives a clean set of players.
            playerSpawner.DespawnAll();
            playerSpawner.Spawn();
            _currentTime = roundTime;
            DisplayTimer(_currentTime);
            // Keeps the time frozen at roundTime until the countdown's callback turns the timer
            // on.
            _timerEnabled = false;
            RewiredUtility.SetPlayersControllerActive(false, 0,1,2,3);
            textCountdown.StartCountdown().AddListener(() =>
            {
                _timerEnabled = true;
                RewiredUtility.SetPlayersControllerActive(true, 0,1,2,3);
            });
        }
    }
}
