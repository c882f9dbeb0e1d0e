// Stand-in for DOTween (DG.Tweening), the tweening plug-in: only DOMoveY and OnComplete.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform target;
        internal float fromY, toY, duration, elapsed;
        internal TweenCallback onComplete;

        // Advances by dt (scaled time), linearly; true once finished (within 0.1 ms, so 0.3 s takes 18 frames of 1/60 s).
        internal bool Step(float dt)
        {
            elapsed += dt;
            float f = elapsed >= duration - 1e-4f ? 1 : elapsed / duration;
            Vector3 p = target.position;
            p.y = fromY + (toY - fromY) * f;
            target.position = p;
            return f >= 1;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            var t = new Tween { target = target, fromY = target.position.y, toY = endValue, duration = duration };
            DOTweenRunner.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    // Drives the tweens from its Update, on a root object made when needed, as the plug-in does.
    public class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (runner == null)
                runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
            runner.tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.Step(Time.deltaTime))
                {
                    tweens.Remove(t);
                    if (t.onComplete != null)
                        t.onComplete();
                }
            }
        }
    }
}
