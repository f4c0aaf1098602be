/*
 * Plays a text countdown: each config's text pops in with an elastic scale tween and stays for its
 * duration, then the parent hides and a done event fires.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace YeetDrinkDown
{
    [System.Serializable]
    public class CountdownConfig
    {
        public string displayText;
        public float duration = 1;
    }

    public class TextCountdown : MonoBehaviour
    {
        public List<CountdownConfig> countdownConfigs;
        public TextMeshProUGUI text;

        public GameObject countdownParent;
        public string audioEventName = "ui_ydd_COUNTDOWN";
        
        private UnityEvent _countdownDone = new UnityEvent();

        [ContextMenu("TestCountdown")]
        public UnityEvent StartCountdown()
        {
            StartCoroutine(CountingRoutine());
            // Callers subscribe to the returned event; this works because the routine yields
            // before invoking, except with an empty list, where the event fires before this
            // returns. Listeners persist across calls.
            return _countdownDone;
        }

        private IEnumerator CountingRoutine()
        {
            countdownParent.SetActive(true);
            // The audio event is posted once, not once per step.
            AkSoundEngine.PostEvent(audioEventName, gameObject);
            foreach (var countdownConfig in countdownConfigs)
            {
                text.rectTransform.localScale = Vector3.zero;
                text.text = countdownConfig.displayText;

                LeanTween.scale(text.rectTransform, Vector3.one, countdownConfig.duration).setEase(LeanTweenType.easeOutElastic);

                yield return new WaitForSeconds(countdownConfig.duration);
            }
            countdownParent.SetActive(false);
            _countdownDone.Invoke();
        }
    }
}
