using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Whether the ui should rotate with its parent or not")]
    private bool gyro = true;
    public Image chargeBar;
    [SerializeField] private AK.Wwise.Event CooldownEvent;

    private UnityEvent _cooldownOver = new UnityEvent();
    private float _timer;
    private float _coolDownTime;

    private void LateUpdate()
    {
        // Let the ui always face the player
        if (gyro)
        {
            transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Starts the cooldown bar
    /// </summary>
    /// <param name="time">The time the charge bar will take to fill</param>
    /// <returns>An event that is activated when the bar is fully charged</returns>
    public UnityEvent StartCooldown(float time)
    {
        // Stops a running fill, so calling again restarts the bar from empty.
        StopAllCoroutines();
        _coolDownTime = time;
        _timer = 0;
        
        CooldownEvent.Post(gameObject);
        
        StartCoroutine(Cooldown());
        // The same event instance is returned every call, so listeners added earlier are invoked
        // again on later cooldowns.
        return _cooldownOver;
    }
    
    private IEnumerator Cooldown()
    {
        // With a time of zero or less, the loop is skipped and the bar fills and fires at once.
        while (_timer < _coolDownTime)
        {
            _timer += Time.deltaTime;
            // For example, a 2s cooldown shows 0.25 after 0.5s.
            chargeBar.fillAmount = _timer / _coolDownTime;
            yield return null;
        }

        // The last step can overshoot past the cooldown time, so the bar is set exactly full.
        chargeBar.fillAmount = 1f;
        _cooldownOver.Invoke();
    }
}
