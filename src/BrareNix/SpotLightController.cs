/*
 * Moves a spotlight object with an eased tween and switches its light child on or off. The switch
 * happens either at once or after a random delay, with a matching sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace BrareNix
{
    public class SpotLightController : MonoBehaviour
    {
        [SerializeField] public bool startActive;
        [SerializeField] private GameObject spotlight;
        [SerializeField] public float moveTime = 0.75f;
        /// <summary>
        /// Lower and upper bounds, in seconds, of the random switch delay.
        /// </summary>
        private readonly Tuple<float, float> _lightDelayTime = new (.5f, .7f);

        private void Start()
        {
            spotlight.SetActive(startActive);
        }

        public void MoveSpotLight(Vector3 worldPosition)
        {
            AkSoundEngine.PostEvent("snd_env_Spot_MOVE", gameObject);
            LeanTween.move(gameObject, worldPosition, moveTime).setEase(LeanTweenType.easeOutQuad);
        }

        public void SetSpotLight(bool value)
        {
            // Stopping earlier switches lets only the latest request apply; e.g. on then off
            // within half a second leaves the light off.
            StopAllCoroutines();
            StartCoroutine(SetSpotlightActive(value));
        }

        public void SetSpotLightInstant(bool value)
        {
            // Skips both the delay and the sound.
            spotlight.SetActive(value);
        }

        private IEnumerator SetSpotlightActive(bool value)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(_lightDelayTime.Item1, _lightDelayTime.Item2));
            if (value)
            {
                AkSoundEngine.PostEvent("snd_env_Spot_ON", gameObject);
            }
            else
            {
                AkSoundEngine.PostEvent("snd_env_Spot_OFF", gameObject);
            }
            spotlight.SetActive(value);
        }
    }
}
