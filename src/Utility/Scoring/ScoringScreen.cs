/*
 * Shows each player's main score, then counts each placed player's text up by that player's entry
 * on the mini-game's three-two-one board. It then resolves those points into the main score, and
 * after the first entry's count-up it shows crowns over the best main scores. Player ids double as
 * indexes into the text and crown lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

namespace Utility.Scoring
{
    public class ScoringScreen : MonoBehaviour
    {
        private const float AnimationPopSpeed = 0.5f;

        public List<TextMeshProUGUI> playerScoreTexts;
        public List<GameObject> playerCrowns;
        
        UnityEvent _countUpDone = new UnityEvent();

        private ScoringMatch _mainScore;
        private ScoreManager _sm;

        void Start()
        {
            _sm = ScoreManager.Instance;
            _mainScore = _sm.MainScore;
            
     
            foreach (var kvp in _mainScore.Scores)
            {
                playerScoreTexts[kvp.Key].text = kvp.Value.ToString();
            }

            // Each entry pairs a player id with an increase count.
            var scoreBoard = _sm.CurrentMiniGame.GetThreeTwoOneScoreBoard();
            
            // Animation
            for (var index = 0; index < scoreBoard.Count; index++)
            {
                var entry = scoreBoard[index];
                var key = entry.Item1;
                // Start values are read before ResolveMiniGame below, so each animation counts
                // from the pre-resolve score; only index 0 posts the sound and fires _countUpDone.
                StartCoroutine(CountUpAnimation(playerScoreTexts[key], (int)_mainScore.GetScore(key), (int)entry.Item2, 1, index == 0));
            }
            
            _sm.ResolveMiniGame(ScoreManager.ThreeToOnePoints, true);

            playerCrowns.ForEach(x => x.SetActive(false));
            
            // Crowns

            void OpenCrownsForBestScores()
            {
                foreach (var i in ScoreManager.Instance.MainScore.GetBestScores())
                {
                    playerCrowns[i].SetActive(true);
                    AkSoundEngine.PostEvent("Element_PopUp", gameObject);
                }
            }
            
            // Adding the listener after the coroutines start still works, because each count-up
            // first waits AnimationPopSpeed before it can invoke.
            _countUpDone.AddListener(OpenCrownsForBestScores);
                
        }

        IEnumerator CountUpAnimation(TextMeshProUGUI target, int startValue, int increases, int stepSize, bool callWhenDone = false)
        {
            target.text = startValue.ToString();

            yield return new WaitForSeconds(AnimationPopSpeed);

            for (var i = 1; i <= increases; i++)
            {
                if (callWhenDone)
                {
                    AkSoundEngine.PostEvent("Element_PopUp", gameObject);
                }
                target.rectTransform.localScale = Vector3.zero;
                // For example, a start of 3 with 2 increases shows 3, 4, 5 over 1.5 seconds.
                var countUpValue = startValue + i * stepSize;
                target.text = countUpValue.ToString();

                LeanTween.scale(target.rectTransform, Vector3.one, AnimationPopSpeed).setEase(LeanTweenType.easeOutElastic);

                yield return new WaitForSeconds(AnimationPopSpeed);
            }

            if (callWhenDone)
            {
                _countUpDone.Invoke();    
            }
        }
    }
}
