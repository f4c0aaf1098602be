/*
 * Defines a pickup that, when touched, plays a sound, gives a fixed score to the touching player,
 * raises onPickup and destroys itself.
 */
using UnityEngine;
using UnityEngine.Events;
using Utility.Interaction;
using Utility.Scoring;

namespace YeetDrinkDown
{
    public class PowerupInteractable : BasicInteractable
    {
       [SerializeField]
       private int score = 500;

       public UnityEvent onPickup;

       protected override void HandleInteraction(InteractorInfo interactorInfo)
        {
            AkSoundEngine.PostEvent("ydd_msc_GetPoint", this.gameObject);
            // Adds to the main score rather than the current mini-game's score.
            ScoreManager.Instance.MainScore.AddScore(interactorInfo.playerId, score);
            onPickup.Invoke();
            Destroy(gameObject);
        }
    }
}
