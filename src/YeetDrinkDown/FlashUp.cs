/*
 * Flashes every renderer under this object by setting _FlashColor and animating _FlashAmount on
 * their materials over flashTime seconds, shaped by flashSpeedCurve. Only one flash runs at a
 * time; calls made during a flash are ignored.
 */
using UnityEngine;

namespace YeetDrinkDown
{
    public class FlashUp : MonoBehaviour
    {
        [ColorUsage(true, true)] 
        [SerializeField] private Color flashColor = Color.white;
        [SerializeField] private float flashTime = 1f;
        [SerializeField] private AnimationCurve flashSpeedCurve;
        [SerializeField] private bool flashOnStart;

        private Renderer[] _allRenderers;
        private Material[] _allMaterials;
        private static readonly int FlashColor = Shader.PropertyToID("_FlashColor");
        private static readonly int FlashAmount = Shader.PropertyToID("_FlashAmount");

        private bool _flashCoroutineRunning = false;

        private void Awake()
        {
            _allRenderers = GetComponentsInChildren<Renderer>();
            _allMaterials = new Material[_allRenderers.Length];
            for (var i = 0; i < _allRenderers.Length; i++)
            {
                // Renderer.material gives each renderer its own material instance, so the flash
                // does not touch shared materials.
                _allMaterials[i] = _allRenderers[i].material;
            }

            if (flashOnStart)
            {
                CallDefaultFlash();
            }
        }

        [ContextMenu("TestFlash")]
        public void CallDefaultFlash()
        {
            if (!_flashCoroutineRunning)
            {
                StartCoroutine(Flasher(flashColor));
            }
        }
        
        public void CallColorFlash(Color color)
        {
            if (!_flashCoroutineRunning)
            {
                StartCoroutine(Flasher(color));
            }
        }
        

        private System.Collections.IEnumerator Flasher(Color c)
        {
            _flashCoroutineRunning = true;
            SetFlashColor(c);
            var elapsedTime = 0f;
            while (elapsedTime < flashTime)
            {
                elapsedTime += Time.deltaTime;
                // t goes from 0 to 1 over flashTime, and the final frame can overshoot 1.
                var t = elapsedTime / flashTime;
             
            
                // Starts at full amount and blends toward the curve: with t at 0.5 and a curve
                // value of 0.2, the amount is 0.6. Mathf.Lerp clamps t, so at the end the amount
                // equals the curve value.
                var flashAmount = Mathf.Lerp(1f, flashSpeedCurve.Evaluate(t), t);
                SetFlashAmount(flashAmount);
                
                yield return null;
            }
            // The last amount set stays on the materials after the flash.
            _flashCoroutineRunning = false;
        }

        private void SetFlashColor(Color c)
        {
            for (var i = 0; i < _allMaterials.Length; i++)
            {
                _allMaterials[i].SetColor(FlashColor, c);
            }
        }

        private void SetFlashAmount(float amount)
        {
            for (var i = 0; i < _allMaterials.Length; i++)
            {
                _allMaterials[i].SetFloat(FlashAmount, amount);
            }
        }
    }
}
