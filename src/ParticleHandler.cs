/*
 * Finds the longest duration among this object's and its children's visual effects and particle
 * systems when it wakes. On start it activates the object and raises OnParticlesOver after that
 * much time.
 */
using UnityEngine;
using System.Threading.Tasks;
using UnityEngine.Events;
using UnityEngine.VFX;

public class ParticleHandler : MonoBehaviour
{
    public string durationPropertyName = "SmokeLifetime";
    public UnityEvent OnParticlesOver = new UnityEvent();
    private float _longestDuration;

    private void Awake()
    {
        VisualEffect[] visualEffects = GetComponentsInChildren<VisualEffect>();
        ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
        foreach (VisualEffect visualEffect in visualEffects)
        {
            // Each visual effect contributes the float property named by durationPropertyName.
            var duration = visualEffect.GetFloat(durationPropertyName);
            if (duration > _longestDuration) _longestDuration = duration;
        }
        foreach (ParticleSystem sys in particleSystems)
        {
            if (sys.main.duration > _longestDuration) _longestDuration = sys.main.duration;
        }
    }

    public async Task StartParticles()
    {
        this.gameObject.SetActive(true);
        // Seconds are converted to milliseconds and truncated, so 2.75 s waits 2750 ms. If nothing
        // longer than zero was found, the wait is zero.
        await Task.Delay((int) (_longestDuration * 1000));
        OnParticlesOver.Invoke();
    }
}
