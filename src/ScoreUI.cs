/*
 * Animates one player's on-screen score when the score manager reports a change. Start subscribes
 * OnScoreChanged to the current mini game's event and OnDestroy removes it; changes for other ids
 * are ignored. Each matching change restarts AnimateScore, which can first fly a text showing the
 * gain from the player's screen position to this label, then counts the label up from the last
 * finished score.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using Utility.Scoring;

public class ScoreUI : MonoBehaviour
{
    private string _baseText = " ";
    private TextMeshProUGUI _textMeshPro;
    private float _lastScore;
    private float _timer;
    [SerializeField] private int playerId;
    [SerializeField] private TextMeshProUGUI floatingScore;
    public bool floatingTextAnimation;
    private Vector3 _startPosition;
    private Camera _camera;
    private const float AnimationTime = .5f;

    private void Start()
    {
        _camera = Camera.main;
        _textMeshPro = GetComponent<TextMeshProUGUI>();
        // Subscribe to the ScoreManager to get the score changes; the match outlives a restarted
        // scene, so OnDestroy unsubscribes.
        ScoreManager.Instance.CurrentMiniGame.OnAnyScoreChanged.AddListener(OnScoreChanged);
    }

    private void OnDestroy()
    {
        ScoreManager.Instance.CurrentMiniGame.OnAnyScoreChanged.RemoveListener(OnScoreChanged);
    }

    public void OnScoreChanged(int id)
    {
        if (id == playerId)
        {
            var currentScore = ScoreManager.Instance.CurrentMiniGame.GetScore(id);
            // The newest change takes over from an animation still running.
            StopAllCoroutines();
            _timer = 0;
            // _lastScore is set only when an animation ends, so an interrupted count restarts from
            // the last completed value, not the one on screen.
            StartCoroutine(AnimateScore(currentScore));
        }
    }

    private IEnumerator AnimateScore(float newValue)
    {
        if (floatingTextAnimation)
        {
            floatingScore.text = (newValue - _lastScore)+"";
            var floatingTransform = floatingScore.gameObject.transform;
            // The world point given by SendPlayerPos becomes the floating text's screen start
            // point.
            var startPosition = _camera.WorldToScreenPoint(_startPosition);
            floatingTransform.position = startPosition;
            floatingTransform.gameObject.SetActive(true);
            while (_timer < AnimationTime)
            {
                floatingTransform.position = Vector3.Lerp(startPosition, transform.position, _timer / AnimationTime);
                _timer += Time.deltaTime;
                yield return 0;
            }

            floatingTransform.gameObject.SetActive(false);
            // Both phases share the timer, so it is zeroed before counting.
            _timer = 0;
        }

        while (_timer < AnimationTime)
        {
            // For example, counting from 10 to 20 at _timer 0.25 shows 15.
            _textMeshPro.text = _baseText + Mathf.Round(Mathf.Lerp(_lastScore, newValue, _timer / AnimationTime));
            _timer += Time.deltaTime;
            yield return 0;
        }

        _textMeshPro.text = _baseText + newValue;
        _timer = 0;
        _lastScore = newValue;
    }

    public void SendPlayerPos(Vector3 chairPosition)
    {
        _startPosition = chairPosition;
    }

    public void ResetScore()
    {
        _textMeshPro.text = "0";
    }
}
