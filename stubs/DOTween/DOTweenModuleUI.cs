// Stand-in for DOTween's UI module (DG.Tweening): the shortcuts on CanvasGroup and RectTransform that the game calls.
// Needs UnityEngine.CanvasGroup (alpha) and UnityEngine.RectTransform (anchoredPosition, sizeDelta).
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            ShortcutExtensions.FloatTween(target, () => target.alpha, x => target.alpha = x, endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            ShortcutExtensions.FloatTween(target, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, ShortcutExtensions.Snap(y, snapping)), endValue, duration);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            ShortcutExtensions.Vector2Tween(target, () => target.sizeDelta,
                x => target.sizeDelta = snapping ? new Vector2(Mathf.Round(x.x), Mathf.Round(x.y)) : x, endValue, duration);
    }
}
