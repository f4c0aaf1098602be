/*
 * Counts down from countFrom to one and then shows "GO!", each step popping in with an elastic
 * scale tween lasting countSpeed seconds. StartCountdown returns the done event, which fires after
 * "GO!" once the countdown parent is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace BrareNix.UI
{
    public class Countdown : MonoBehaviour
    {
        public TextMeshProUGUI text;
        public GameObject countdownParent;
        
        public int countFrom = 3;
        public float countSpeed = 1;

        /// <summary>
        /// A single event is shared by every call, so listeners added for an earlier countdown fire
        /// again on later ones.
        /// </summary>
        private UnityEvent _countdownDone = new();
        
        [ContextMenu("TestCountdown")]
        public UnityEvent StartCountdown()
        {
            StartCoroutine(CountingRoutine());
            return _countdownDone;
        }

        private IEnumerator CountingRoutine()
        {
            AkSoundEngine.PostEvent("ui_bc_COUNTDOWN", gameObject);
            countdownParent.SetActive(true);

            // Example: countFrom 3 and countSpeed 1 show 3, 2, 1 and GO!, then fire done after
            // four seconds. countFrom 0 shows only GO!.
            for (var i = countFrom; i > 0; i--)
            {
                text.rectTransform.localScale = Vector3.zero;
                text.text = i.ToString();
                LeanTween.scale(text.rectTransform, Vector3.one, countSpeed)
                    .setEase(LeanTweenType.easeOutElastic);
                yield return new WaitForSeconds(countSpeed);
            }
            
            text.text = "GO!";
            text.rectTransform.localScale = Vector3.zero;
            LeanTween.scale(text.rectTransform, Vector3.one, countSpeed)
                .setEase(LeanTweenType.easeOutElastic);
            yield return new WaitForSeconds(countSpeed);
            
            countdownParent.SetActive(false);
            _countdownDone.Invoke();
        }
    }
}
