// Stand-in for GoKit (tween library): only the members SOD calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public enum GoEaseType { Linear, BackOut, BackIn, BounceOut, CubicIn }

public enum GoShakeType { Scale }

public static class Go
{
    static readonly List<GoTween> tweens = new List<GoTween>();
    static GoKitRunner runner;

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        if (runner == null)
        {
            tweens.Clear();
            GameObject go = new GameObject("GoKit");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<GoKitRunner>();
        }
        GoTween tween = new GoTween(target, duration, config);
        tweens.Add(tween);
        return tween;
    }

    internal static void Tick(float dt)
    {
        foreach (GoTween tween in tweens.ToArray())
        {
            if (tween.Advance(dt))
            {
                tweens.Remove(tween);
                if (tween.config.complete != null)
                {
                    tween.config.complete(tween);
                }
            }
        }
    }
}

public class GoKitRunner : MonoBehaviour
{
    void Update()
    {
        Go.Tick(Time.deltaTime);
    }
}

/// <summary>
/// Empty in this stub, unlike GoKit's AbstractGoTween, which holds the tween's state and controls
/// such as play, pause and destroy.
/// </summary>
public abstract class AbstractGoTween
{
}

public class GoTween : AbstractGoTween
{
    readonly object target;
    readonly float duration;
    internal readonly GoTweenConfig config;
    List<Action<float, float>> appliers;
    float elapsed;

    internal GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
    }

    // Applies the properties for this frame; true once the tween is done.
    internal bool Advance(float dt)
    {
        if (appliers == null)
        {
            appliers = config.props.ConvertAll(start => start(target));
        }
        elapsed += dt;
        float t = elapsed >= duration ? 1f : elapsed / duration;
        float eased = t >= 1f ? 1f : GoTweenConfig.Ease(config.easeType, t);
        foreach (Action<float, float> apply in appliers)
        {
            apply(t, eased);
        }
        return t >= 1f;
    }
}

public class GoTweenConfig
{
    // Each reads its start values from the target and returns apply(time fraction, eased fraction).
    internal readonly List<Func<object, Action<float, float>>> props = new List<Func<object, Action<float, float>>>();
    internal GoEaseType easeType = GoEaseType.Linear;
    internal Action<AbstractGoTween> complete;

    public GoTweenConfig position(Vector3 end, bool isRelative = false) => Vec(tr => tr.position, (tr, v) => tr.position = v, end, isRelative);

    public GoTweenConfig localPosition(Vector3 end, bool isRelative = false) => Vec(tr => tr.localPosition, (tr, v) => tr.localPosition = v, end, isRelative);

    public GoTweenConfig scale(float end, bool isRelative = false) => scale(new Vector3(end, end, end), isRelative);

    public GoTweenConfig scale(Vector3 end, bool isRelative = false) => Vec(tr => tr.localScale, (tr, v) => tr.localScale = v, end, isRelative);

    public GoTweenConfig localRotation(Vector3 endEulers, bool isRelative = false) => Vec(tr => tr.localEulerAngles, (tr, v) => tr.localRotation = Quaternion.Euler(v), endEulers, isRelative);

    public GoTweenConfig localEulerAngles(Vector3 end, bool isRelative = false) => Vec(tr => tr.localEulerAngles, (tr, v) => tr.localEulerAngles = v, end, isRelative);

    /// <summary>
    /// The type argument is ignored, so this stub always shakes local scale; GoKit's shake moves
    /// position, scale or rotation according to the flags set in the type.
    /// </summary>
    public GoTweenConfig shake(Vector3 magnitude, GoShakeType type, int frameMod = 1)
    {
        props.Add(target =>
        {
            Transform tr = target as Transform;
            if (tr == null)
            {
                return (t, e) => { };
            }
            Vector3 from = tr.localScale;
            int frame = 0;
            return (t, e) =>
            {
                if (t >= 1f)
                {
                    tr.localScale = from;
                }
                else if (frame++ % frameMod == 0)
                {
                    float k = 1f - t;
                    tr.localScale = from + new Vector3(Random.Range(-magnitude.x, magnitude.x) * k, Random.Range(-magnitude.y, magnitude.y) * k, Random.Range(-magnitude.z, magnitude.z) * k);
                }
            };
        });
        return this;
    }

    public GoTweenConfig floatProp(string name, float end, bool isRelative = false)
    {
        props.Add(target =>
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo p = target.GetType().GetProperty(name, flags);
            FieldInfo f = target.GetType().GetField(name, flags);
            Func<float> get;
            Action<float> set;
            if (p != null && p.PropertyType == typeof(float) && p.CanRead && p.CanWrite)
            {
                get = () => (float)p.GetValue(target);
                set = v => p.SetValue(target, v);
            }
            else if (f != null && f.FieldType == typeof(float))
            {
                get = () => (float)f.GetValue(target);
                set = v => f.SetValue(target, v);
            }
            else
            {
                return (t, e) => { };
            }
            float from = get();
            float to = isRelative ? from + end : end;
            return (t, e) => set(t >= 1f ? to : from + (to - from) * e);
        });
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        complete = onComplete;
        return this;
    }

    GoTweenConfig Vec(Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 end, bool isRelative)
    {
        props.Add(target =>
        {
            Transform tr = target as Transform;
            if (tr == null)
            {
                return (t, e) => { };
            }
            Vector3 from = get(tr);
            Vector3 to = isRelative ? from + end : end;
            return (t, e) => set(tr, t >= 1f ? to : from + (to - from) * e);
        });
        return this;
    }

    internal static float Ease(GoEaseType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case GoEaseType.BackIn:
                return t * t * ((s + 1f) * t - s);
            case GoEaseType.BackOut:
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            case GoEaseType.CubicIn:
                return t * t * t;
            case GoEaseType.BounceOut:
                if (t < 1f / 2.75f)
                {
                    return 7.5625f * t * t;
                }
                if (t < 2f / 2.75f)
                {
                    t -= 1.5f / 2.75f;
                    return 7.5625f * t * t + 0.75f;
                }
                if (t < 2.5f / 2.75f)
                {
                    t -= 2.25f / 2.75f;
                    return 7.5625f * t * t + 0.9375f;
                }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default:
                return t;
        }
    }
}
