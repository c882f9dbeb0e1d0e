// Stand-in for LeanTween, the tweening plug-in: only cancel, scale (ping-pong) and moveY on a RectTransform.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeInOutQuad }

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal Action<Vector3> apply;
    internal float time, elapsed;
    internal bool pingPong;
    internal int loops; // ping-pong: n times there and back, forever when 0 or less
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setLoopPingPong(int count)
    {
        pingPong = true;
        loops = count;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    // Advances by dt (scaled time); true once finished (within 0.1 ms, so 0.1 s takes 6 frames of 1/60 s).
    internal bool Step(float dt)
    {
        elapsed += dt;
        if (time <= 0 || (pingPong ? loops > 0 && elapsed >= 2 * loops * time - 1e-4f : elapsed >= time - 1e-4f))
        {
            apply(pingPong ? from : to);
            return true;
        }
        int leg = (int)(elapsed / time);
        float f = elapsed / time - leg;
        if (pingPong && leg % 2 == 1)
            f = 1 - f;
        if (ease == LeanTweenType.easeInOutQuad)
            f = f < 0.5f ? 2 * f * f : 1 - 2 * (1 - f) * (1 - f);
        apply(from + (to - from) * f);
        return false;
    }
}

public static class LeanTween
{
    public static void cancel(GameObject gameObject)
    {
        if (LeanTweenRunner.runner != null)
            LeanTweenRunner.runner.tweens.RemoveAll(d => ReferenceEquals(d.target, gameObject));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return LeanTweenRunner.Add(new LTDescr { target = gameObject, from = t.localScale, to = to, time = time,
            apply = v => t.localScale = v });
    }

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        return LeanTweenRunner.Add(new LTDescr { target = rectTrans.gameObject,
            from = new Vector3(rectTrans.anchoredPosition.y, 0, 0), to = new Vector3(to, 0, 0), time = time,
            apply = v => rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, v.x) });
    }
}

// Drives the tweens from its Update, on a root object made when needed, as the plug-in does.
public class LeanTweenRunner : MonoBehaviour
{
    internal static LeanTweenRunner runner;
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    internal static LTDescr Add(LTDescr d)
    {
        if (runner == null)
            runner = new GameObject("[LeanTween]").AddComponent<LeanTweenRunner>();
        runner.tweens.Add(d);
        return d;
    }

    void Update()
    {
        foreach (var d in tweens.ToArray())
        {
            if (d.target == null || d.Step(Time.deltaTime))
                tweens.Remove(d);
        }
    }
}
