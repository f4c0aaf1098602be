using System;
using UnityEngine;
using UnityEngine.VFX;
using Random = UnityEngine.Random;

namespace BrareNix.MapElement
{
    public class Obstacle : MonoBehaviour
    {
        public VisualEffect smokePrefab;

        // The reason I create a tuple here instead of a Vector2 is so we can easily add validation for the values in
        // the constructor
        readonly Tuple<float, float> _stealDelayTime = new Tuple<float, float>(0.5f, 0.7f);

        public string durationPropertyName = "SmokeLifetime";
        
        [ContextMenu("Steal")]
        public void Steal()
        {            
            // The delay is drawn from the tuple's range each call, so between 0.5 and 0.7 seconds;
            // Invoke looks the method up by name, so renaming PerformSteal breaks this silently.
            Invoke("PerformSteal", Random.Range(_stealDelayTime.Item1, _stealDelayTime.Item2));
        }

        [ContextMenu("Reset")]
        public void Reset()
        {
            gameObject.SetActive(true);
        }

        void PerformSteal()
        {
            gameObject.SetActive(false);         

            var effect = Instantiate(smokePrefab, gameObject.transform.position, gameObject.transform.rotation);
            effect.Play();
            // The smoke object outlives the deactivated obstacle and is destroyed after the
            // lifetime read from the effect's exposed float property.
            Destroy(effect.gameObject, effect.GetFloat(durationPropertyName));
        }
    }
}
