// Stand-in for DOTween (DG.Tweening): the DOTween entry points that the game calls, To and Sequence.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Tweens a float through a getter and a setter, from its value when the tween starts.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new ValueTweener<float>(null, () => getter(), x => setter(x), endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        public static Sequence Sequence() => new Sequence();
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
