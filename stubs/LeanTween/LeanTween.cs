// Stand-in for LeanTween (tweens): a small working replacement, written from its callers; tweens
// advance with the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeOutBounce,
    easeOutElastic
}

public class LTDescr
{
    internal GameObject Target;
    internal float Time;
    internal float Delay;
    internal float Passed;
    internal int Frame;
    internal bool UseEstimatedTime;
    internal LeanTweenType Ease = LeanTweenType.linear;
    internal Func<Action<float>> Begin;
    internal Action<float> Apply;
    internal Action OnComplete;
    internal Action<Color, object> OnUpdateColor;
    internal object OnUpdateParam;

    public int id { get; internal set; }

    public LTDescr setEase(LeanTweenType ease)
    {
        Ease = ease;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        Delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        OnComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<Color, object> onUpdate)
    {
        OnUpdateColor = onUpdate;
        return this;
    }

    public LTDescr setOnUpdateParam(object param)
    {
        OnUpdateParam = param;
        return this;
    }

    /// <summary>
    /// Runs on unscaled time, so it moves while the time scale is 0.
    /// </summary>
    public LTDescr setUseEstimatedTime(bool useEstimatedTime)
    {
        UseEstimatedTime = useEstimatedTime;
        return this;
    }
}

/// <summary>
/// Each appended tween waits for the ones before it.
/// </summary>
public class LTSeq
{
    private float _length;

    public LTSeq append(LTDescr tween)
    {
        tween.setDelay(_length + tween.Delay);
        _length = tween.Delay + tween.Time;
        return this;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> Tweens = new();
    private static int _maxTweens = 400;
    private static int _lastId;

    public static void init(int maxSimultaneousTweens) => _maxTweens = maxSimultaneousTweens;

    public static bool isTweening(int id) => Tweens.Any(t => t.id == id);

    public static LTSeq sequence() => new();

    public static LTDescr move(GameObject target, Vector3 to, float time) =>
        Add(target, time, () =>
        {
            var from = target.transform.position;
            return e => target.transform.position = from + (to - from) * e;
        });

    public static LTDescr moveX(GameObject target, float to, float time) =>
        Add(target, time, () =>
        {
            var from = target.transform.position.x;
            return e =>
            {
                var p = target.transform.position;
                target.transform.position = new Vector3(from + (to - from) * e, p.y, p.z);
            };
        });

    public static LTDescr scale(GameObject target, Vector3 to, float time) =>
        Add(target, time, () =>
        {
            var from = target.transform.localScale;
            return e => target.transform.localScale = from + (to - from) * e;
        });

    public static LTDescr scale(RectTransform target, Vector3 to, float time) => scale(target.gameObject, to, time);

    public static LTDescr value(GameObject target, Action<float> callback, float from, float to, float time) =>
        Add(target, time, () => e => callback(from + (to - from) * e));

    public static LTDescr value(GameObject target, Color from, Color to, float time)
    {
        LTDescr tween = null;
        tween = Add(target, time, () => e => tween.OnUpdateColor?.Invoke(
            new Color(from.r + (to.r - from.r) * e, from.g + (to.g - from.g) * e, from.b + (to.b - from.b) * e,
                from.a + (to.a - from.a) * e), tween.OnUpdateParam));
        return tween;
    }

    private static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        var tween = new LTDescr { Target = target, Time = time, Begin = begin, id = ++_lastId, Frame = Engine.Frame };
        if (Tweens.Count < _maxTweens)
        {
            Tweens.Add(tween);
        }

        return tween;
    }

    /// <summary>
    /// Called by the frame loop; a tween starts moving on the frame after it was made.
    /// </summary>
    internal static void Update(float deltaTime, float unscaledDeltaTime)
    {
        foreach (var tween in Tweens.Where(t => t.Frame < Engine.Frame).ToList())
        {
            if (!tween.Target)
            {
                Tweens.Remove(tween);
                continue;
            }

            var step = tween.UseEstimatedTime ? unscaledDeltaTime : deltaTime;
            if (tween.Delay > 0)
            {
                tween.Delay -= step;
                if (tween.Delay > 0)
                {
                    continue;
                }

                step = -tween.Delay;
            }

            tween.Apply ??= tween.Begin();
            tween.Passed += step;
            var ratio = tween.Time <= 0 ? 1 : Math.Min(tween.Passed / tween.Time, 1);
            tween.Apply(ratio >= 1 ? 1 : Ease(tween.Ease, ratio));
            if (ratio >= 1)
            {
                Tweens.Remove(tween);
                tween.OnComplete?.Invoke();
            }
        }
    }

    internal static void Reset()
    {
        Tweens.Clear();
        _maxTweens = 400;
    }

    private static float Ease(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad:
                return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeOutElastic:
                return MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * (2 * MathF.PI / 3)) + 1;
            case LeanTweenType.easeOutBounce:
                const float n = 7.5625f, d = 2.75f;
                if (t < 1 / d)
                {
                    return n * t * t;
                }

                if (t < 2 / d)
                {
                    t -= 1.5f / d;
                    return n * t * t + 0.75f;
                }

                if (t < 2.5f / d)
                {
                    t -= 2.25f / d;
                    return n * t * t + 0.9375f;
                }

                t -= 2.625f / d;
                return n * t * t + 0.984375f;
            default:
                return t;
        }
    }
}

public static class LeanTweenExt
{
    public static LTDescr LeanMove(this GameObject gameObject, Vector3 to, float time) => LeanTween.move(gameObject, to, time);
}
