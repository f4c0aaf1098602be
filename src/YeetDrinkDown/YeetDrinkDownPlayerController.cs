/*
 * Handles one player's aiming arrow and shooting. Awake finds the projectile spawner and cooldown
 * UI under the arrow. Start registers the player with the current mini-game's score, fetches the
 * player's stats and their Rewired player. Each frame it fires when allowed and rotates the arrow
 * from stick input.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Utility.Scoring;
using Utility.Stats;

namespace YeetDrinkDown
{
    public class YeetDrinkDownPlayerController : MonoBehaviour
    {
        private const float RotationMultiplier = 90f;
        
        public int playerId;

        [SerializeField]
        private GameObject arrow;
        
        [SerializeField]
        private AK.Wwise.Event YeetEvent;
        
        private Stats.YeetDrinkDownPlayerStats _playerStats;
        private Player _player;
        private PlayerUI _playerUI;
        private YeetDrinkDownProjectileSpawner _projectileSpawner;
        /// <summary>
        /// Cleared on each shot and set again only by the cooldown callback, so only one shot can
        /// happen per cooldown.
        /// </summary>
        private bool _canFire = true;
        private void Awake()
        {
            // Both are looked up under the arrow, so they rotate with it.
            _projectileSpawner = arrow.GetComponentInChildren<YeetDrinkDownProjectileSpawner>();
            _playerUI = arrow.GetComponentInChildren<PlayerUI>();
        }

        private void Start()
        {
            // Registers this player's id so the score manager accepts scores for it. Cleanup
            // removes the id again.
            ScoreManager.Instance.CurrentMiniGame.AddIds(playerId);
            _playerStats = StatsManager.Instance.GetPlayerStats<Stats.YeetDrinkDownPlayerStats>(playerId);
            _player = ReInput.players.GetPlayer(playerId);
        }
        
        private void Update()
        {
            HandleShooting();
            HandleAiming();
        }

        public void Cleanup()
        {
            ScoreManager.Instance.CurrentMiniGame.RemoveId(playerId);
            _projectileSpawner.DespawnAll();
        }

        private void HandleShooting()
        {
            // Either action button fires, and a press during the cooldown is ignored, not queued.
            if (_player.GetButtonDown("PositiveAction") || _player.GetButtonDown("NegativeAction"))
            {
                if (_canFire)
                {
                    YeetEvent.Post(gameObject);
                    _canFire = false;
                    // The cooldown length comes from the player's stats, and the callback
                    // re-enables firing when it ends.
                    _playerUI.StartCooldown(_playerStats.shootCooldown).AddListener(() =>
                    {
                        _canFire = true;
                    });
                    _projectileSpawner.Spawn();
                }
            }
        }
        
        private void HandleAiming()
        {
            float axis = _player.GetAxis("MoveHorizontal");
            // Aiming changes only while the vertical axis is negative.
            if (_player.GetAxis("MoveVertical")<0)
            {
                // Maps the horizontal axis to a roll angle, for example an axis of 0.5 gives 45
                // degrees and full deflection gives 90.
                var angle = axis * RotationMultiplier;
                var rotation = arrow.transform.eulerAngles;
                // Both bounds are strict, so an angle outside them leaves the arrow at its last
                // valid angle.
                if (angle < _playerStats.aimRangeRight  && angle > _playerStats.aimRangeLeft)
                {
                    // Keeps the arrow's x and y angles.
                    arrow.transform.eulerAngles = new Vector3(rotation.x, rotation.y, angle);
                }
            }
        }


    }
}
