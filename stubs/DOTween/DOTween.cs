// Stand-in for DOTween (DG.Tweening): the Transform tweens the project calls, run by a hidden
// behaviour each frame over UnityEngine.Time.deltaTime. It is a stand-in, not the library.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub knows only these four eases, while DOTween's Ease enum has many more, such as
    /// Linear and InOutQuad.
    /// </summary>
    public enum Ease { OutQuad, InSine, OutBack, OutElastic }

    public delegate void TweenCallback();

    /// <summary>
    /// Tweens here offer only SetEase, SetDelay, OnComplete and Kill. DOTween also lets a tween be
    /// looped, paused or played again through SetLoops, Pause and Play.
    /// </summary>
    public class Tweener
    {
        internal Transform target;
        internal bool active = true;
        Func<Action<float>> setup;
        Action<float> apply;
        float duration, delay, elapsed;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;

        internal Tweener(Transform target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            DOTween.Add(this);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && target != null) Finish();
            active = false;
        }

        // Returns false once the tween is over.
        internal bool Update(float dt)
        {
            if (!active) return false;
            if (target == null) return active = false;
            elapsed += dt;
            if (elapsed < delay) return true;
            if (apply == null) apply = setup();
            // The tolerance ends it no later than an Invoke of delay + duration.
            float t = elapsed - delay < duration - 1e-4f ? (elapsed - delay) / duration : 1;
            if (t < 1) { apply(Evaluate(ease, t)); return true; }
            Finish();
            return false;
        }

        void Finish()
        {
            if (apply == null) apply = setup();
            apply(1);
            active = false;
            var cb = onComplete;
            onComplete = null;
            cb?.Invoke();
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutBack: { const float s = 1.70158f; t -= 1; return t * t * ((s + 1) * t + s) + 1; }
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
                default: return -t * (t - 2);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static DOTweenRunner runner;

        static DOTween() { Host.OnReset += () => { tweens.Clear(); runner = null; }; }

        internal static void Add(Tweener t)
        {
            tweens.Add(t);
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
        }

        internal static void Step(float dt)
        {
            // Tweens added during this step (e.g. from OnComplete) start next frame.
            for (int i = 0, n = tweens.Count; i < n && i < tweens.Count; i++)
                tweens[i].Update(dt);
            tweens.RemoveAll(t => !t.active);
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n; // Step drops killed tweens
        }
    }

    internal class DOTweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Step(Time.deltaTime); }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float e) => a + (b - a) * e;

        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration) =>
            new Tweener(t, duration, () => { var from = t.localPosition; return e => t.localPosition = Lerp(from, to, e); });

        public static Tweener DOLocalMoveY(this Transform t, float to, float duration) =>
            new Tweener(t, duration, () =>
            {
                float from = t.localPosition.y;
                return e => { var p = t.localPosition; p.y = from + (to - from) * e; t.localPosition = p; };
            });

        public static Tweener DOScale(this Transform t, float to, float duration) =>
            new Tweener(t, duration, () => { var from = t.localScale; return e => t.localScale = Lerp(from, new Vector3(to, to, to), e); });

        // Turns each axis the short way round.
        public static Tweener DOLocalRotate(this Transform t, Vector3 to, float duration) =>
            new Tweener(t, duration, () =>
            {
                var from = t.localEulerAngles;
                var d = new Vector3(Wrap(to.x - from.x), Wrap(to.y - from.y), Wrap(to.z - from.z));
                return e => t.localEulerAngles = from + d * e;
            });

        static float Wrap(float a) { a %= 360; return a > 180 ? a - 360 : a < -180 ? a + 360 : a; }

        static readonly System.Random random = new System.Random();

        // Random turns within strength, a new one every 1/vibrato s, dying out if fadeOut; ends where it
        // began. randomness is not used.
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut) =>
            new Tweener(t, duration, () =>
            {
                var from = t.localEulerAngles;
                int step = -1;
                return e =>
                {
                    int s = (int)(e * duration * Math.Max(vibrato, 1));
                    if (e >= 1) t.localEulerAngles = from;
                    else if (s != step)
                    {
                        step = s;
                        float k = fadeOut ? 1 - e : 1;
                        Func<float, float> r = m => (float)(random.NextDouble() * 2 - 1) * m * k;
                        t.localEulerAngles = from + new Vector3(r(strength.x), r(strength.y), r(strength.z));
                    }
                };
            });

        public static int DOKill(this Transform t, bool complete = false) => DOTween.Kill(t, complete);
    }
}
