/*
 * Food pickup. On a successful interaction it plays the player's pickup sound. If that player
 * already carries food, the pickup is released again. Otherwise the food mode and score are stored
 * in the player's stats, a clone of the spotlight goes to each currently active chair, a pickup
 * particle plays and the food deactivates itself. The score stored here is what Chair later adds
 * when the player sits.
 */
using UnityEngine;
using Utility.Manager;
using Utility.Scoring;
using Utility.Stats;
using BrareNix;

namespace Utility.Interaction
{
    public class FoodInteractable : BasicInteractable
    {
        [SerializeField]
        private int foodScore;
        [SerializeField]
        private FoodMode foodMode;
        [SerializeField]
        private SpotLightController spotLight;   
        [SerializeField]
        private ParticleSystem pickupParticlePrefab;

        private void Start()
        {
            if (spotLight)
            {
                spotLight.SetSpotLight(true);
            }
        }

        protected override void HandleInteraction(InteractorInfo interactorInfo)
        {
            base.HandleInteraction(interactorInfo);

            switch (interactorInfo.playerId)
            {
                case 0:
                    AkSoundEngine.PostEvent("snd_char_PICKUP_p1", gameObject);
                    break;
                case 1:
                    AkSoundEngine.PostEvent("snd_char_PICKUP_p2", gameObject);
                    break;
                case 2:
                    AkSoundEngine.PostEvent("snd_char_PICKUP_p3", gameObject);
                    break;
                case 3:
                    AkSoundEngine.PostEvent("snd_char_PICKUP_p4", gameObject);
                    break;
                default:
                    AkSoundEngine.PostEvent("snd_char_PICKUP_p1", gameObject);
                    break;
            }

            BrareNixPlayerStats playerStats = StatsManager.Instance
                .GetPlayerStats<BrareNixPlayerStats>(interactorInfo.playerId);


                // A player holding food cannot take more. ResetPickedUp lets this item be picked
                // up again later, although the sound above has already played.
                if (playerStats.hasFood)
                {
                    ResetPickedUp();
                    return;
                }

            playerStats.hasFood = true;
            playerStats.FoodMode = foodMode;
            playerStats.currentScore = foodScore;

            BrareNixGameManager gameManager = BrareNixGameManager.Instance;

            if (spotLight)
            {
                foreach (var chair in gameManager.GetCurrentlyActiveChairs())
                {
                    // Each clone starts under this food, and the chair's SpotLight setter moves it
                    // to the chair and reparents it there.
                    SpotLightController chairSpotLight = Instantiate(spotLight, transform);
                    chairSpotLight.startActive = true;

                    chair.SpotLight = chairSpotLight;
                }

                spotLight.SetSpotLight(false);
            }

            if (pickupParticlePrefab)
            {
                ParticleSystem pickupParticle = Instantiate(pickupParticlePrefab, transform.position, Quaternion.identity);
                pickupParticle.Play();
                // The particle object is removed after the system's main duration.
                Destroy(pickupParticle.gameObject, pickupParticle.main.duration);
            }

            // Deactivation hides the food, and the base OnEnable clears the picked-up flag if it
            // is enabled again.
            gameObject.SetActive(false);
        }
    }
}
