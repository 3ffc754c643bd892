// Replacement for the DOTween plug-in: the settings and control methods the scripts call on tweens.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t._Ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t._Delay = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t._bAutoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t._OnComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t._OnKill = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween (firing OnKill); with complete it first jumps to the end. A null or dead tween is ignored.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t._bActive)
            {
                return;
            }
            if (complete)
            {
                t.DoComplete();
            }
            t.DoKill();
        }

        /// <summary>Jumps to the end and fires OnComplete (then auto-kill applies).</summary>
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            t.DoComplete();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t._bPlaying = false;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (!t._bActive)
            {
                return;
            }
            t._bBackwards = false;
            if (!t._bComplete)
            {
                t._bPlaying = true;
            }
        }

        public static void PlayBackwards(this Tween t)
        {
            if (!t._bActive)
            {
                return;
            }
            t._bBackwards = true;
            if (t._Position > 0f)
            {
                t._bComplete = false;
                t._bPlaying = true;
            }
        }

        /// <summary>Goes back to the start value and plays forward again; includeDelay replays the delay.</summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (!t._bActive)
            {
                return;
            }
            t._bBackwards = false;
            t._bComplete = false;
            if (includeDelay)
            {
                t._DelayElapsed = 0f;
            }
            t.EnsureStarted();
            t.GoTo(0f);
            t._bPlaying = true;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t._bActive && t._bPlaying;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            return t._Duration;
        }

        /// <summary>Something a coroutine can yield on: it ends when the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return DOTween.Runner.StartCoroutine(WaitWhileRunning(t));
        }

        private static IEnumerator WaitWhileRunning(Tween t)
        {
            while (t._bActive && !t._bComplete)
            {
                yield return null;
            }
        }
    }
}
