/*
 * Handles a player sitting at a chair. The interaction reads that player's stats and sends the
 * chair position to the player's score display. It then adds the stats' currentScore to the
 * current minigame, marks the player as sitting, plays an eating sound, and turns off the chair's
 * trigger and spotlight. The SpotLight setter is called from outside: FoodInteractable assigns one
 * cloned light per active chair, and the setter moves that light to the chair and parents it
 * there.
 */
using UnityEngine;
using Utility.Interaction;
using Utility.Scoring;
using Utility.Stats;

namespace BrareNix
{
    [RequireComponent(typeof(SphereCollider))]
    public class Chair : BasicInteractable
    {
        public GameObject sittingPoint;

        private SphereCollider _trigger;

        private SpotLightController _spotLight;

        public SpotLightController SpotLight { get 
            { return _spotLight; } 
            set 
            {
                if (_spotLight && value)
                {
                    // When a light is replaced, the old one is destroyed only after the new one's
                    // moveTime, so both exist while the new light travels.
                    Destroy(_spotLight.gameObject, value.moveTime);
                }
                
                _spotLight = value; 
                _spotLight.MoveSpotLight(transform.position); 
                _spotLight.transform.parent = transform;
            } 
        }

        void Awake()
        {
            if (SpotLight)
            {
                SpotLight.SetSpotLight(true);
            }

            _trigger = GetComponent<SphereCollider>();
        }

        protected override void HandleInteraction(InteractorInfo interactorInfo)
        {
            int playerId = interactorInfo.playerId;
            BrareNixPlayerStats playerStats = StatsManager.Instance
                .GetPlayerStats<BrareNixPlayerStats>(playerId);
            // The UI is found by a tag built from a one-based number: playerId 0 looks up
            // "Player1UI" and playerId 3 looks up "Player4UI".
            ScoreUI scoreUI = GameObject.FindGameObjectWithTag("Player" + (playerId + 1) + "UI").
                GetComponentInChildren<ScoreUI>();

            // The floating score starts from this chair.
            scoreUI.SendPlayerPos(transform.position);

            // currentScore was stored by the food this player picked up.
            ScoreManager.Instance.CurrentMiniGame.AddScore(playerId, playerStats.currentScore);

            playerStats.IsSitting = true;

            AkSoundEngine.SetSwitch("Food_Type", playerStats.FoodMode.ToString(), gameObject);
            switch (playerId)
            {
                case 0:
                    AkSoundEngine.PostEvent("snd_char_EAT_p1", gameObject);
                    break;
                case 1:
                    AkSoundEngine.PostEvent("snd_char_EAT_p2", gameObject);
                    break;
                case 2:
                    AkSoundEngine.PostEvent("snd_char_EAT_p3", gameObject);
                    break;
                case 3:
                    AkSoundEngine.PostEvent("snd_char_EAT_p4", gameObject);
                    break;
                // Ids outside 0 to 3 fall back to the first player's sound.
                default:
                    AkSoundEngine.PostEvent("snd_char_EAT_p1", gameObject);
                    break;
            }

            // With the sphere trigger off, interactors get no new trigger events from this chair.
            _trigger.enabled = false;

            if (SpotLight)
            {
                SpotLight.SetSpotLight(false);
            }
        }
    }
}
