/*
 * Shows the end screen. TriggerEndGameUI takes the first id from the current minigame's best
 * scores, activates this object and grows it from zero to full scale over one second, then reveals
 * the winner block with a one-based player label.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using Utility.Manager;
using Utility.Scoring;

namespace BrareNix
{
    public class GameEnd : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI winnerText;
        [SerializeField] private GameObject winnerBlock;

        private Vector3 _startSize = Vector3.zero;
        private Vector3 _targetSize = Vector3.one;

        private const float AnimationTime = 1f;

        private float _timer;
        private int _winnerId = -1;

        [ContextMenu("TriggerEndGameUI")]
        public void TriggerEndGameUI()
        {
            _winnerId = ScoreManager.Instance.CurrentMiniGame.GetBestScores().First();
            gameObject.SetActive(true);
            transform.localScale = _startSize;
            
            StartCoroutine(AnimateWinner());
            AkSoundEngine.PostEvent("msc_bc_Win", gameObject);
        }

        public void ResetUI()
        {
            gameObject.SetActive(true);
            transform.localScale = _startSize;
        }

        private IEnumerator AnimateWinner()
        {
            _timer = 0;
            while (_timer < AnimationTime)
            {
                transform.localScale = Vector3.Lerp(_startSize, _targetSize, _timer / AnimationTime);
                _timer += Time.deltaTime;
                // Yielding 0 waits one frame. The loop stops just short of the target, so the
                // target scale is set afterwards.
                yield return 0;
            }

            winnerBlock.SetActive(true);
            // Ids are zero-based; id 0 shows as "Player 1".
            winnerText.text = $"Player {_winnerId + 1}";
            transform.localScale = _targetSize;
        }
    }
}
