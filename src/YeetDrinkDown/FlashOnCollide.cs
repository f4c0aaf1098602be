/*
 * Flashes an effect in the colour of the player who threw a projectile that collides with this
 * object. The player colours come from the global game settings, read once in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility.Manager;
using Utility.Manager.Stats;

namespace YeetDrinkDown
{
    public class FlashOnCollide : MonoBehaviour
    {
        private const string ProjectileTag = "YeetDrinkDownProjectile";

        [SerializeField]
        private FlashUp flasher;

        private List<PlayerConfig> _playerConfigs;
        private void Start()
        {
            _playerConfigs = MetaGameManager.Instance.GameSettings.playerConfigs;
        }

        private void OnCollisionEnter(Collision other)
        {
            var hit = other.gameObject;
            
            if (!hit.CompareTag(ProjectileTag)) return;
            
            var interactor = hit.GetComponentInChildren<ProjectileInteractor>();
            
            if (!interactor) return;

            // Uses the interactor's playerId as an index into the settings list, so every
            // projectile's id must be within that list's range.
            var projectileColor = _playerConfigs[interactor.playerId].playerColor;
            
            flasher.CallColorFlash(projectileColor);
        }
    }
}
