// Replacement for the DOTween plug-in: Tween, Tweener, TweenCallback, the getter/setter delegates and Ease.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The eases the scripts name, plus OutQuad, the default of every new tween.</summary>
    public enum Ease
    {
        OutQuad,
        InOutQuad,
        InOutCubic,
        InOutSine,
        OutExpo,
    }

    /// <summary>
    /// A running tween. It plays as soon as it is created and is advanced by Time.deltaTime each
    /// frame (DOTween's hidden runner); the start value is read when it first moves.
    /// </summary>
    public abstract class Tween
    {
        internal float _Duration;
        internal float _Delay;
        internal Ease _Ease = Ease.OutQuad;
        internal bool _bAutoKill = true;
        internal TweenCallback _OnComplete;
        internal TweenCallback _OnKill;

        internal bool _bActive = true;
        internal bool _bPlaying = true;
        internal bool _bBackwards;
        internal bool _bStarted;
        internal bool _bComplete;
        internal float _Position;
        internal float _DelayElapsed;

        /// <summary>Reads the start value from the getter.</summary>
        internal abstract void Startup();

        /// <summary>Writes the value at the eased factor (0 = start, 1 = end) through the setter.</summary>
        internal abstract void Apply(float easedFactor);

        internal void Advance(float deltaTime)
        {
            if (!_bActive || !_bPlaying)
            {
                return;
            }
            if (!_bBackwards && _DelayElapsed < _Delay)
            {
                _DelayElapsed += deltaTime;
                if (_DelayElapsed < _Delay)
                {
                    return;
                }
                deltaTime = _DelayElapsed - _Delay;
                _DelayElapsed = _Delay;
            }
            EnsureStarted();
            _Position += _bBackwards ? -deltaTime : deltaTime;
            if (!_bBackwards && _Position >= _Duration)
            {
                DoComplete();
            }
            else if (_bBackwards && _Position <= 0f)
            {
                GoTo(0f);
                _bPlaying = false;
            }
            else
            {
                GoTo(_Position);
            }
        }

        internal void EnsureStarted()
        {
            if (!_bStarted)
            {
                _bStarted = true;
                Startup();
            }
        }

        internal void GoTo(float position)
        {
            _Position = position < 0f ? 0f : (position > _Duration ? _Duration : position);
            float factor = _Duration > 0f ? _Position / _Duration : 1f;
            Apply(Evaluate(_Ease, factor));
        }

        /// <summary>Jumps to the end, fires OnComplete, then kills the tween when auto-kill is on.</summary>
        internal void DoComplete()
        {
            if (!_bActive || _bComplete)
            {
                return;
            }
            EnsureStarted();
            GoTo(_Duration);
            _bPlaying = false;
            _bComplete = true;
            if (_OnComplete != null)
            {
                _OnComplete();
            }
            if (_bAutoKill && _bComplete)
            {
                DoKill();
            }
        }

        internal void DoKill()
        {
            if (!_bActive)
            {
                return;
            }
            _bActive = false;
            _bPlaying = false;
            if (_OnKill != null)
            {
                _OnKill();
            }
        }

        /// <summary>Standard easing curves; t runs from 0 to 1.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
                default:
                    return -t * (t - 2f);
            }
        }
    }

    /// <summary>A tween of one value from a getter to an end value.</summary>
    public abstract class Tweener : Tween
    {
        /// <summary>Sets a new start value (and duration when newDuration is above 0) and rewinds, without pausing.</summary>
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
    }
}
