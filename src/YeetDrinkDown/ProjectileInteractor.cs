/*
 * Defines the interactor on a thrown projectile. It triggers interactions on trigger enter, plays
 * a hit sound, and despawns the projectile either at once when it hits an NPC or after a delay
 * when it hits the ground. Its point modifier is read from the projectile's combo state.
 */
using System.Collections;
using UnityEngine;
using Utility.Interaction;

namespace YeetDrinkDown
{
    public class ProjectileInteractor : BasicInteractor
    {
        private const string NPCTag = "NPC";
        private const string GroundTag = "Ground";
        
        [SerializeField]
        private YeetDrinkDownProjectile yeetDrinkDownProjectile;

        [SerializeField]
        private float onGroundHitDestroyDelay = 1f;

        [SerializeField]
        private AK.Wwise.Event HitEvent;

        private bool _hitGround;
        
        private void Awake()
        {
            // Set in Awake so the interaction mode is in place before any trigger contact.
            type = InteractorType.InteractionOnTriggerEnter;
            interactTypeOnTriggerEnter = InteractionType.KillOnTouch;
        }

        public float GetPointModifier() => yeetDrinkDownProjectile.CurrentPointModifier;

        /// <summary>
        /// Once the projectile has touched the ground, it can no longer score during the delay
        /// before it despawns.
        /// </summary>
        protected override bool IsValidInteraction(BasicInteractable interactable)
        {
            if (_hitGround)
            {
                return false;
            }

            return true;
        }

        protected override void HandleCustomInteraction(BasicInteractable interactable)
        {
            HitEvent.Post(gameObject);
        }

        protected override void HandleReceiveInteraction(BasicInteractable interactable)
        {
            // The flag is set right after the delayed despawn starts, so any later interaction is
            // refused.
            if (interactable.gameObject.CompareTag(GroundTag))
            {
                StartCoroutine(DespawnWithDelay(onGroundHitDestroyDelay));
                
                _hitGround = true;
                return;
            }

            // A hit on an NPC despawns the projectile at once, with no delay.
            if (interactable.gameObject.CompareTag(NPCTag))
            {
                yeetDrinkDownProjectile.DespawnMyself();
            }
        }

        private IEnumerator DespawnWithDelay(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            yeetDrinkDownProjectile.DespawnMyself();
        }
    }
}
