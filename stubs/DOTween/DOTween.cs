// Stand-in for DOTween's static API and its settings/control extensions (DG.Tweening; no Unity here).
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Creates tweens and sets or controls them before and while they run; the To overloads here
    /// cover only float, int, Vector2, Vector3 and Color, while DOTween also tweens other types
    /// such as double, long, string and Rect.
    /// </summary>
    public static class DOTween
    {
        internal static Ease defaultEaseType = Ease.OutQuad;

        public static Sequence Sequence() { return new DG.Tweening.Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        { return new Core<float>(null, getter, setter, endValue, duration, Mathf.LerpUnclamped); }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        { return new Core<int>(null, getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * (double)t)); }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        { return new Core<Vector2>(null, getter, setter, endValue, duration, Vector2.LerpUnclamped); }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { return new Core<Vector3>(null, getter, setter, endValue, duration, Vector3.LerpUnclamped); }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        { return new Core<Color>(null, getter, setter, endValue, duration, Color.LerpUnclamped); }

        // Kills the running (not nested) tweens whose target or id is targetOrId; returns how many.
        public static int Kill(object targetOrId, bool complete = false) { return targetOrId == null ? 0 : TweenManager.Kill(targetOrId, complete); }

        public static int KillAll(bool complete = false) { return TweenManager.Kill(null, complete); }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
        /// <summary>
        /// Only a plain Ease can be set here, while DOTween also has SetEase overloads that take an
        /// overshoot, an amplitude and period, or an AnimationCurve.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return SetLoops(t, loops, LoopType.Restart); }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || t.parent != null || t.started) return t;
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && t.parent == null && !t.started) t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.independent = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }

        // Sets the target to the given value at once and tweens back to the value it had.
        public static T From<T>(this T t) where T : Tweener { if (t != null) t.MakeFrom(); return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.lastStart = s.duration; s.Add(s.duration, t, null); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Add(s.lastStart, t, null); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.lastStart = atPosition; s.Add(atPosition, t, null); return s; }
        public static Sequence Prepend(this Sequence s, Tween t) { s.Prepend(t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.lastStart = s.duration; s.duration += System.Math.Max(0f, interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.lastStart = s.duration; s.Add(s.duration, null, callback); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { s.Add(atPosition, null, callback); return s; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null && t.parent == null) t.DoKill(complete); }
        public static void Complete(this Tween t) { if (t != null && t.parent == null) t.DoComplete(); }
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.parent == null) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.parent == null) t.playing = true; return t; }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.parent != null) return;
            t.DoRewind();
            if (!includeDelay) t.elapsed = t.delay;
            t.playing = true;
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.parent != null) return;
            t.DoRewind();
            if (!includeDelay) t.elapsed = t.delay;
            t.playing = false;
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.playing && !t.completed; }
        public static bool IsComplete(this Tween t) { return t != null && t.completed; }
        public static float Duration(this Tween t, bool includeLoops = true) { return includeLoops ? t.FullDuration : t.duration; }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            float e = System.Math.Min(System.Math.Max(0f, t.elapsed - t.delay), t.FullDuration);
            return includeLoops || t.duration <= 0f ? e : e % t.duration;
        }
    }
}
