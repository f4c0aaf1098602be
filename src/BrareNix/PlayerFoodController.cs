/*
 * Shows the food a player holds, driven by that player's stats asset. When the stats fire
 * CurrentHeldFoodChanged, the container's old children are replaced with a fresh copy of the held
 * display prefab, which flashes the player's configured color, and a pickup effect plays. When the
 * stats fire ScoreChanged, the held food plays its eat effect and hides itself. PlayerSpawner
 * calls DisableSprite to hide the container when stats reset.
 */
using UnityEngine;
using UnityEngine.VFX;
using UnityEngine.VFX.Utility;
using Utility.Manager;
using Utility.Manager.Stats;
using Utility.Stats;
using YeetDrinkDown;

namespace BrareNix
{
    public class PlayerFoodController : MonoBehaviour
    {
        /// <summary>
        /// Name of the exposed VFX float read as the effect's lifetime before it is destroyed.
        /// </summary>
        private const string DurationPropertyName = "MaxLifetime";
        
        [SerializeField] private VisualEffect pickupEffect;
        [SerializeField] private GameObject heldFoodContainer;

        private BrareNixPlayerController _playerController;
        private BrareNixPlayerStats _stats;
        private PlayerConfig _playerConfig;
        
        private void Start()
        {
            _playerController = GetComponent<BrareNixPlayerController>();
            _stats = StatsManager.Instance.GetPlayerStats<BrareNixPlayerStats>(_playerController.playerID);
            // The stats asset outlives this object, so OnDestroy removes these listeners.
            _stats.CurrentHeldFoodChanged.AddListener(OnSpriteChange);

            _playerConfig =
                MetaGameManager.Instance.GameSettings
                    .playerConfigs[_playerController.playerID];

            _stats.ScoreChanged.AddListener(PerformEat);
        }

        private void OnDestroy()
        {
            if (_stats)
            {
                _stats.CurrentHeldFoodChanged.RemoveListener(OnSpriteChange);
                _stats.ScoreChanged.RemoveListener(PerformEat);
            }
        }

        private void OnSpriteChange()
        {
            // The container may have been hidden by DisableSprite, so it is shown again for the
            // new food.
            heldFoodContainer.SetActive(true);

            foreach (Transform child in heldFoodContainer.transform)
            {
                // Destroy finishes at the end of the frame, so the old children still exist while
                // the new display is created.
                Destroy(child.gameObject);
            }

            var foodDisplay = Instantiate(_stats.CurrentHeldFoodDisplay, heldFoodContainer.transform);
            var flashUp = foodDisplay.GetComponentInChildren<FlashUp>();
            if (flashUp)
            {
                flashUp.CallColorFlash(_playerConfig.playerColor);
            }

            foodDisplay.transform.SetParent(heldFoodContainer.transform);
            SpawnParticles();
        }

        public void DisableSprite()
        {
            heldFoodContainer.SetActive(false);
        }

        [ContextMenu("SpawnParticles")]
        private void SpawnParticles()
        {
            var effect = Instantiate(pickupEffect, heldFoodContainer.transform);
            effect.Play();
            Destroy(effect.gameObject, effect.GetFloat(DurationPropertyName));
        }

        [ContextMenu("PerformEat")]
        void PerformEat()
        {
            // GetComponentInChildren skips inactive objects, so food that was already eaten and
            // hidden is not eaten again, and nothing is found while the container is hidden.
            var heldFood = heldFoodContainer.GetComponentInChildren<HeldFood>();
            
            if (heldFood)
            {
                heldFood.PerformEat();
            }
        }
    }
}
