// Stand-in for DOTween (DG.Tweening): the shortcuts on engine components that the game calls; the tween's
// target is the component, so DOKill on it kills them.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector3Tween(target, () => target.localScale, x => target.localScale = x, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            FloatTween(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector3Tween(target, () => target.position, x => target.position = Snap(x, snapping), endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTween(target, () => target.position.y, y => target.position = new Vector3(target.position.x, Snap(y, snapping), target.position.z), endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTween(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, Snap(y, snapping), target.localPosition.z), endValue, duration);

        /// <summary>Shakes the local position in the plane of x and y, vibrato times a second, back to where it was at the end.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            new ShakeTweener(target, () => target.localPosition, x => target.localPosition = x, duration, strength, vibrato, randomness, snapping, fadeOut);

        /// <summary>Kills the tweens that target the component; with complete, they first go to their end. Returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => TweenManager.KillTarget(target, complete);

        internal static Tweener FloatTween(object target, System.Func<float> getter, System.Action<float> setter, float endValue, float duration) =>
            new ValueTweener<float>(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        internal static Tweener Vector2Tween(object target, System.Func<Vector2> getter, System.Action<Vector2> setter, Vector2 endValue, float duration) =>
            new ValueTweener<Vector2>(target, getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b);

        internal static Tweener Vector3Tween(object target, System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, float duration) =>
            new ValueTweener<Vector3>(target, getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);

        internal static float Snap(float value, bool snapping) => snapping ? Mathf.Round(value) : value;

        static Vector3 Snap(Vector3 value, bool snapping) =>
            snapping ? new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z)) : value;
    }
}
