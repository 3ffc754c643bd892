// Replacement for the DOTween plug-in: the generic tweener behind DOTween.To (DG.Tweening.Core).
using System;

namespace DG.Tweening.Core
{
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> _Getter;
        private readonly DOSetter<T> _Setter;
        private readonly Func<T, T, float, T> _Lerp;
        private T _StartValue;
        private readonly T _EndValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            _Getter = getter;
            _Setter = setter;
            _EndValue = endValue;
            _Duration = duration;
            _Lerp = lerp;
        }

        internal override void Startup()
        {
            _StartValue = _Getter();
        }

        internal override void Apply(float easedFactor)
        {
            _Setter(_Lerp(_StartValue, _EndValue, easedFactor));
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            // A value of another type throws here, while DOTween logs an error instead.
            _StartValue = (T)newStartValue;
            _bStarted = true;
            if (newDuration > 0f)
            {
                _Duration = newDuration;
            }
            _bComplete = false;
            GoTo(0f);
            return this;
        }
    }
}
