// Stand-in for DOTween's core (DG.Tweening; no Unity here): tweens, tweeners, sequences, eases and the per-frame update after Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps every tween in one list that is advanced once a frame and moves tweens, Sequence parts
    /// and callbacks by the time since creation; unlike DOTween, the Flash, InFlash, OutFlash and
    /// InOutFlash eases fall through to linear in Evaluate instead of flashing between the start
    /// and end values.
    /// </summary>
    public delegate void TweenCallback();
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T pNewValue);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target, id;
        internal float delay, duration, elapsed; // elapsed counts from creation, delay included
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.Unset;
        internal bool independent, autoKill = true, active = true, playing = true, started, completed;
        internal Sequence parent;
        internal TweenCallback onStart, onUpdate, onComplete, onKill;

        // Tolerance for the sums of frame times (30 frames of 1/30 s end a 1 s tween).
        internal const float Eps = 1e-4f;

        internal Tween() { TweenManager.tweens.Add(this); }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal Tween Root { get { Tween t = this; while (t.parent != null) t = t.parent; return t; } }

        internal abstract void Startup();
        internal abstract void Apply(float time, int loop);
        internal virtual void ApplyStart() { }

        // Moves the tween to time p (from its creation, delay included): starts it, applies the value, completes it.
        internal void Goto(float p)
        {
            elapsed = p;
            if (!active || completed || p + Eps < delay) return;
            if (!started)
            {
                started = true;
                if (!Safe(Startup)) return;
                Call(onStart);
                if (!active) return;
            }
            float e = Math.Max(0f, p - delay);
            bool end = duration <= 0f || e + Eps >= FullDuration;
            int loop = Math.Max(loops, 1) - 1;
            float t = duration;
            if (!end)
            {
                loop = (int)(e / duration);
                t = e - loop * duration;
                if (loops > 0 && loop >= loops) { loop = loops - 1; t = duration; }
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = duration - t;
            if (!Safe(() => Apply(t, loop))) return;
            Call(onUpdate);
            if (!end || !active) return;
            completed = true;
            Call(onComplete);
            if (parent == null && autoKill) DoKill(false);
        }

        internal void DoComplete()
        {
            if (active && loops >= 0 && !completed) Goto(delay + FullDuration);
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete) DoComplete();
            if (!active) return;
            active = false;
            playing = false;
            KillNested();
            Call(onKill);
        }

        internal virtual void KillNested() { }

        internal virtual void DoRewind()
        {
            elapsed = 0f;
            completed = false;
            if (started) Safe(ApplyStart);
        }

        bool TargetGone()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        // DOTween's safe mode: a destroyed target or a failing getter/setter kills the whole tween without callbacks.
        bool Safe(Action a)
        {
            if (!TargetGone())
            {
                try { a(); return true; }
                catch (Exception ex) { Debug.LogWarning("DOTween: tween killed, its target or getter/setter failed: " + ex.Message); }
            }
            Root.DoKill(false);
            return false;
        }

        internal static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Engine.ReportException(e); }
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool isFrom;
        internal virtual void MakeFrom() { }
    }

    // A tweener of one value through a getter and a setter (the real property of the target).
    internal class Core<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        internal T startValue, endValue;
        internal Func<T, T, T> fixEnd;

        internal Core(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            if (isFrom) return;
            startValue = getter();
            if (fixEnd != null) endValue = fixEnd(startValue, endValue);
        }

        internal override void MakeFrom()
        {
            if (started || isFrom) return;
            T current = getter();
            startValue = endValue;
            endValue = current;
            isFrom = true;
            setter(startValue);
        }

        internal override void Apply(float time, int loop)
        {
            float r = duration > 0f ? time / duration : 1f;
            setter(Value(Eases.Evaluate(ease, r), loopType == LoopType.Incremental ? loop : 0));
        }

        internal override void ApplyStart() { setter(startValue); }

        internal virtual T Value(float r, int loop)
        {
            if (loop == 0) return r >= 1f ? endValue : r <= 0f ? startValue : lerp(startValue, endValue, r);
            return lerp(lerp(startValue, endValue, loop), lerp(startValue, endValue, loop + 1), r);
        }
    }

    // DOLocalJump's part: a straight move with numJumps vertical arcs of height power.
    internal sealed class Jump : Core<Vector3>
    {
        readonly float power;
        readonly int jumps;

        internal Jump(Transform t, Vector3 end, float duration, float power, int jumps)
            : base(t, () => t.localPosition, v => t.localPosition = v, end, duration, Vector3.LerpUnclamped)
        {
            this.power = power;
            this.jumps = Math.Max(1, jumps);
            ease = Ease.Linear;
        }

        internal override Vector3 Value(float r, int loop)
        {
            Vector3 p = base.Value(r, loop);
            if (r <= 0f || r >= 1f) return p;
            float f = r * jumps;
            f -= (float)Math.Floor(f);
            p.y += power * 4f * f * (1f - f);
            return p;
        }
    }

    // DOShake*: random offsets from the start value, decaying, ending exactly at the start value.
    internal sealed class Shake : Tweener
    {
        readonly Action capture;
        readonly Action<Vector3> setOffset;
        readonly Vector3 strength;
        readonly int vibrato;
        readonly bool fadeOut;
        Vector3[] points;

        internal Shake(object target, float duration, Vector3 strength, int vibrato, bool fadeOut, Action capture, Action<Vector3> setOffset)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.strength = strength;
            this.vibrato = vibrato;
            this.fadeOut = fadeOut;
            this.capture = capture;
            this.setOffset = setOffset;
            ease = Ease.Linear;
        }

        internal override void Startup()
        {
            capture();
            int n = Math.Max(2, (int)(vibrato * duration));
            points = new Vector3[n + 2];
            for (int i = 1; i <= n; i++)
            {
                float decay = fadeOut ? 1f - (i - 1) / (float)n : 1f;
                points[i] = new Vector3(UnityEngine.Random.Range(-1f, 1f) * strength.x, UnityEngine.Random.Range(-1f, 1f) * strength.y, UnityEngine.Random.Range(-1f, 1f) * strength.z) * decay;
            }
        }

        internal override void Apply(float time, int loop)
        {
            float r = duration > 0f ? time / duration : 1f;
            if (r <= 0f || r >= 1f) { setOffset(Vector3.zero); return; }
            float s = r * (points.Length - 1);
            int i = (int)s;
            setOffset(Vector3.LerpUnclamped(points[i], points[i + 1], s - i));
        }

        internal override void ApplyStart() { setOffset(Vector3.zero); }
    }

    public sealed class Sequence : Tween
    {
        sealed class Part
        {
            internal float at;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool done;
        }

        readonly List<Part> parts = new List<Part>();
        internal float lastStart;
        int lastLoop;

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                if (!t.active || t.parent != null || t == this) return;
                t.parent = this;
                if (t.loops < 0) t.loops = 1;
                duration = Math.Max(duration, at + t.delay + t.FullDuration);
            }
            else duration = Math.Max(duration, at);
            int i = parts.Count;
            while (i > 0 && parts[i - 1].at > at) i--;
            parts.Insert(i, new Part { at = at, tween = t, callback = cb });
        }

        internal void Prepend(Tween t)
        {
            if (t == null || !t.active || t.parent != null) return;
            float len = t.delay + (t.loops < 0 ? t.duration : t.FullDuration);
            foreach (Part p in parts) p.at += len;
            duration += len;
            lastStart += len;
            Add(0f, t, null);
            Part added = parts.Find(p => p.tween == t);
            parts.Remove(added);
            parts.Insert(0, added);
        }

        internal override void Startup() { }

        /// <summary>
        /// The time reaches the parts without going through Eases.Evaluate, so SetEase on a
        /// Sequence has no effect here, while DOTween eases the whole Sequence timeline.
        /// </summary>
        internal override void Apply(float time, int loop)
        {
            if (loop != lastLoop) { lastLoop = loop; RewindParts(); }
            foreach (Part p in parts.ToArray())
            {
                if (p.at > time + Eps || !active) break;
                if (p.tween != null) p.tween.Goto(time - p.at);
                else if (!p.done) { p.done = true; Call(p.callback); }
            }
        }

        void RewindParts()
        {
            for (int i = parts.Count - 1; i >= 0; i--)
            {
                parts[i].done = false;
                if (parts[i].tween != null) parts[i].tween.DoRewind();
            }
        }

        internal override void DoRewind()
        {
            base.DoRewind();
            lastLoop = 0;
            RewindParts();
        }

        internal override void KillNested()
        {
            foreach (Part p in parts)
                if (p.tween != null) { p.tween.active = false; p.tween.KillNested(); }
        }
    }

    // The running tweens, advanced once a frame after Update (unscaled time after SetUpdate(true)).
    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.AfterUpdate += Update;
            Engine.Reset += tweens.Clear;
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.active && t.playing && !t.completed && t.parent == null)
                    t.Goto(t.elapsed + (t.independent ? Time.unscaledDeltaTime : Time.deltaTime));
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        internal static int Kill(object targetOrId, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                if (targetOrId != null && !ReferenceEquals(t.target, targetOrId) && !(t.id != null && t.id.Equals(targetOrId))) continue;
                t.DoKill(complete);
                n++;
            }
            return n;
        }
    }

    internal static class Eases
    {
        internal static float Evaluate(Ease e, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            if (e == Ease.Unset) e = DOTween.defaultEaseType;
            if (e < Ease.InSine || e >= Ease.Flash) return t;
            int i = e - Ease.InSine, kind = i / 3, mode = i % 3;
            if (mode == 0) return In(kind, t);
            if (mode == 1) return 1f - In(kind, 1f - t);
            return t < 0.5f ? In(kind, 2f * t) / 2f : 1f - In(kind, 2f - 2f * t) / 2f;
        }

        // The "in" curve of each family (Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Elastic, Back, Bounce).
        static float In(int kind, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (kind)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1: case 2: case 3: case 4: return (float)Math.Pow(t, kind + 1);
                case 5: return (float)Math.Pow(2, 10 * t - 10);
                case 6: return 1f - (float)Math.Sqrt(1 - t * t);
                case 7: return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * (2 * Math.PI / 3)));
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1f - OutBounce(1f - t);
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
