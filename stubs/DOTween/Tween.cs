// Replacement for DOTween (DG.Tweening): DOMove/DORotateQuaternion tweens driven frame by frame, with OnComplete.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Unlike DOTween, nothing here kills, pauses or restarts a tween, and there is no SetEase.
    /// Each tween made here eases out quadratically and runs until it completes or its target is
    /// gone.
    /// </summary>
    public class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal bool started;
        internal TweenCallback onComplete;

        internal virtual void Begin() { }
        internal virtual void Apply(float t) { }

        // Returns false when the tween is over.
        internal bool Step(float dt)
        {
            if (target == null) return false;
            if (!started)
            {
                Begin();
                started = true;
            }
            elapsed += dt;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            Apply(1f - (1f - t) * (1f - t));
            if (t < 1f) return true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    public class Tweener : Tween
    {
        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    class MoveTweener : Tweener
    {
        internal Vector3 from, to;
        internal override void Begin() { from = target.position; }
        internal override void Apply(float t) { target.position = Vector3.Lerp(from, to, t); }
    }

    class RotateTweener : Tweener
    {
        internal Quaternion from, to;
        internal override void Begin() { from = target.rotation; }
        internal override void Apply(float t) { target.rotation = Quaternion.Slerp(from, to, t); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenRunner.Add(new MoveTweener { target = target, to = endValue, duration = duration });
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return TweenRunner.Add(new RotateTweener { target = target, to = endValue, duration = duration });
        }
    }

    // Hidden object that steps every running tween once a frame with scaled time (DOTween's default ease OutQuad).
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            runner.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.Step(Time.deltaTime)) tweens.Remove(t);
            }
        }
    }
}
