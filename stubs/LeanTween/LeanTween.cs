// Stand-in for the LeanTween tweening library (not on this machine): tweens of position, rotation and scale that run
// over the engine's simulated time (Engine.Frame() advances them) and call setOnComplete after setting the final value.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens live in one static list that the host advances through Tick with its own time step,
/// unlike LeanTween, which updates itself each frame; a tween reads its start value on its first
/// step, eases toward the target, and leaves the list before its completion callbacks run, so a
/// callback may start new tweens. Only a few of LeanTween's ease types exist here.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad, easeInOutQuad, easeOutCubic, easeOutQuint, easeSpring, easeShake }

public class LTDescr
{
    internal GameObject target;
    internal float time, passed;
    internal bool started;
    internal Vector3 from, to;
    internal Func<Transform, Vector3> get;
    internal Action<Transform, Vector3> set;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;
    internal Action<object> onCompleteObj;
    internal object param;

    public LTDescr setEase(LeanTweenType e) { ease = e; return this; }
    public LTDescr setOnComplete(Action a) { onComplete = a; return this; }
    public LTDescr setOnComplete(Action<object> a) { onCompleteObj = a; return this; }
    public LTDescr setOnCompleteParam(object p) { param = p; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(GameObject go, Vector3 to, float time) => Add(go, to, time, t => t.position, (t, v) => t.position = v);
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) => Add(go, to, time, t => t.localPosition, (t, v) => t.localPosition = v);
    public static LTDescr moveX(GameObject go, float to, float time) => Axis(go, to, time, 0, false);
    public static LTDescr moveY(GameObject go, float to, float time) => Axis(go, to, time, 1, false);
    public static LTDescr moveLocalX(GameObject go, float to, float time) => Axis(go, to, time, 0, true);
    public static LTDescr moveLocalY(GameObject go, float to, float time) => Axis(go, to, time, 1, true);
    public static LTDescr rotateZ(GameObject go, float to, float time) =>
        Add(go, new Vector3(to, 0, 0), time, t => new Vector3(t.localEulerAngles.z, 0, 0), (t, v) => t.localEulerAngles = With(t.localEulerAngles, 2, v.x));
    public static LTDescr scale(GameObject go, Vector3 to, float time) => Add(go, to, time, t => t.localScale, (t, v) => t.localScale = v);
    public static LTDescr scaleX(GameObject go, float to, float time) =>
        Add(go, new Vector3(to, 0, 0), time, t => new Vector3(t.localScale.x, 0, 0), (t, v) => t.localScale = With(t.localScale, 0, v.x));

    public static void cancel(GameObject go) => tweens.RemoveAll(d => d.target == go);

    static LTDescr Axis(GameObject go, float to, float time, int axis, bool local) =>
        Add(go, new Vector3(to, 0, 0), time,
            t => new Vector3(Pick(local ? t.localPosition : t.position, axis), 0, 0),
            (t, v) => { if (local) t.localPosition = With(t.localPosition, axis, v.x); else t.position = With(t.position, axis, v.x); });
    static float Pick(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    static Vector3 With(Vector3 v, int axis, float f) { if (axis == 0) v.x = f; else if (axis == 1) v.y = f; else v.z = f; return v; }

    static LTDescr Add(GameObject go, Vector3 to, float time, Func<Transform, Vector3> get, Action<Transform, Vector3> set)
    {
        var d = new LTDescr { target = go, to = to, time = time, get = get, set = set };
        tweens.Add(d);
        return d;
    }

    internal static void Clear() => tweens.Clear();

    internal static void Tick(float dt)
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d)) continue;
            if (d.target == null) { tweens.Remove(d); continue; }
            d.passed += dt;
            if (!d.started) { d.from = d.get(d.target.transform); d.started = true; }
            float u = d.time <= 0 ? 1f : Math.Min(1f, d.passed / d.time);
            d.set(d.target.transform, d.from + (d.to - d.from) * Ease(d.ease, u));
            if (u < 1f) continue;
            tweens.Remove(d);
            try
            {
                d.onComplete?.Invoke();
                d.onCompleteObj?.Invoke(d.param);
            }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    // Spring overshoots and settles on the target; shake swings about the start and ends there.
    static float Ease(LeanTweenType e, float t) => e switch
    {
        LeanTweenType.easeOutQuad => 1 - (1 - t) * (1 - t),
        LeanTweenType.easeInOutQuad => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t),
        LeanTweenType.easeOutCubic => 1 - (float)Math.Pow(1 - t, 3),
        LeanTweenType.easeOutQuint => 1 - (float)Math.Pow(1 - t, 5),
        LeanTweenType.easeSpring => ((float)Math.Sin(t * Math.PI * (0.2f + 2.5f * t * t * t)) * (float)Math.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t)),
        LeanTweenType.easeShake => (float)Math.Sin(t * Math.PI * 6) * (1 - t),
        _ => t
    };
}
