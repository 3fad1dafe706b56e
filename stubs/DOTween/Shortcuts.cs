// Stand-in for DOTween's shortcuts (DG.Tweening ShortcutExtensions and DOTweenModuleUI; no Unity here): tweens of Transform and UI properties.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens Transform and UI values through the same getter/setter tweens; the snapping argument
    /// is ignored throughout, while DOTween rounds the tweened values to whole numbers when it is
    /// true.
    /// </summary>
    public static class ShortcutExtensions
    {
        static Tweener V3(Transform t, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d) { return new Core<Vector3>(t, g, s, end, d, Vector3.LerpUnclamped); }
        static Tweener F(Object t, DOGetter<float> g, DOSetter<float> s, float end, float d) { return new Core<float>(t, g, s, end, d, Mathf.LerpUnclamped); }

        static Vector3 With(Vector3 v, int axis, float x) { v[axis] = x; return v; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return V3(target, () => target.position, v => target.position = v, endValue, duration); }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, false, 0, endValue, duration); }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, false, 1, endValue, duration); }
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, false, 2, endValue, duration); }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration); }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, true, 0, endValue, duration); }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, true, 1, endValue, duration); }
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, true, 2, endValue, duration); }

        static Tweener Axis(Transform t, bool local, int axis, float end, float d)
        {
            if (local) return F(t, () => t.localPosition[axis], x => t.localPosition = With(t.localPosition, axis, x), end, d);
            return F(t, () => t.position[axis], x => t.position = With(t.position, axis, x), end, d);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        { return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration); }
        public static Tweener DOScale(this Transform target, float endValue, float duration) { return DOScale(target, new Vector3(endValue, endValue, endValue), duration); }

        // Euler end values: Fast turns each axis the shortest way, FastBeyond360 goes to the literal angles, the *AxisAdd modes add them.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        { return Rotate(V3(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration), mode); }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        { return Rotate(V3(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration), mode); }

        /// <summary>
        /// WorldAxisAdd and LocalAxisAdd both just add the Euler angles to the start value here,
        /// while DOTween applies the added rotation about world axes or about the transform's local
        /// axes respectively.
        /// </summary>
        static Tweener Rotate(Tweener t, RotateMode mode)
        {
            Core<Vector3> c = (Core<Vector3>)t;
            if (mode == RotateMode.Fast)
                c.fixEnd = (s, e) => s + new Vector3(Mathf.DeltaAngle(s.x, e.x), Mathf.DeltaAngle(s.y, e.y), Mathf.DeltaAngle(s.z, e.z));
            else if (mode != RotateMode.FastBeyond360) c.fixEnd = (s, e) => s + e;
            return t;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        { return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut); }

        /// <summary>
        /// randomness is ignored here: each axis of each offset is drawn on its own between
        /// -strength and +strength, while DOTween uses randomness to vary the direction from one
        /// shake to the next.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            return new Shake(target, duration, strength, vibrato, fadeOut, () => start = target.localPosition, o => target.localPosition = start + o);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        { return DOShakeRotation(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut); }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Quaternion start = Quaternion.identity;
            return new Shake(target, duration, strength, vibrato, fadeOut, () => start = target.localRotation,
                o => target.localRotation = o.x == 0f && o.y == 0f && o.z == 0f ? start : start * Quaternion.Euler(o));
        }

        // A Sequence (target: the transform) moving to endValue with numJumps arcs of height jumpPower.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Sequence s = DOTween.Sequence();
            s.target = target;
            s.Add(0f, new Jump(target, endValue, duration, jumpPower, numJumps), null);
            return s;
        }

        // Kills the running tweens whose target (or id) is this component: a Transform for the Transform shortcuts, the Graphic for the UI ones.
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Core<float>(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        { return new Core<Color>(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped); }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        { return new Core<float>(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration, Mathf.LerpUnclamped); }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        { return new Core<float>(target, () => target.alpha, v => target.alpha = v, endValue, duration, Mathf.LerpUnclamped); }
    }
}
