// Stand-in for Unity's coroutines and yield instructions (the engine is not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal CoroutineRunner Runner;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Returned by Resources.UnloadUnusedAssets, which finishes at once.
    public class AsyncOperation : YieldInstruction
    {
    }

    // An instruction that keeps the coroutine waiting while keepWaiting is true (checked once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    // One running coroutine: the routine and what it waits for.
    internal sealed class CoroutineRunner
    {
        private enum WaitKind
        {
            NextFrame,
            Seconds,
            Custom,
            Child,
            EndOfFrame,
            Fixed
        }

        public readonly MonoBehaviour Owner;
        public readonly IEnumerator Routine;
        public readonly Coroutine Handle;
        public bool Done;
        public bool Stopped;

        private WaitKind _Kind;
        private int _YieldFrame;
        private float _Until;
        private CustomYieldInstruction _Custom;
        private CoroutineRunner _Child;
        private readonly List<CoroutineRunner> _Waiters = new List<CoroutineRunner>();

        public CoroutineRunner(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            Handle = new Coroutine();
            Handle.Runner = this;
        }

        // Whether the wait is over, checked in the coroutine pass after Update (never in the frame it yielded).
        public bool IsReady()
        {
            if (Time.frameCount <= _YieldFrame) return false;
            switch (_Kind)
            {
                case WaitKind.NextFrame: return true;
                case WaitKind.Seconds: return Time.time >= _Until;
                case WaitKind.Custom: return !_Custom.keepWaiting;
                default: return false;
            }
        }

        public void Step()
        {
            while (true)
            {
                bool bMore;
                try
                {
                    bMore = Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    bMore = false;
                }
                if (Stopped) return;
                if (!bMore)
                {
                    Finish();
                    return;
                }
                object y = Routine.Current;
                _YieldFrame = Time.frameCount;
                if (y == null)
                {
                    _Kind = WaitKind.NextFrame;
                    return;
                }
                WaitForSeconds wfs = y as WaitForSeconds;
                if (wfs != null)
                {
                    _Kind = WaitKind.Seconds;
                    _Until = Time.time + wfs.Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    _Kind = WaitKind.EndOfFrame;
                    PlayerLoop.WaitEndOfFrame(this);
                    return;
                }
                if (y is WaitForFixedUpdate)
                {
                    _Kind = WaitKind.Fixed;
                    PlayerLoop.WaitFixed(this);
                    return;
                }
                CustomYieldInstruction custom = y as CustomYieldInstruction;
                if (custom != null)
                {
                    if (!custom.keepWaiting) continue;
                    _Kind = WaitKind.Custom;
                    _Custom = custom;
                    return;
                }
                // An AsyncOperation here is always done.
                if (y is AsyncOperation) continue;
                Coroutine co = y as Coroutine;
                if (co != null)
                {
                    if (WaitForChild(co.Runner)) return;
                    continue;
                }
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    Coroutine child = PlayerLoop.StartCoroutine(Owner, nested);
                    if (WaitForChild(child.Runner)) return;
                    continue;
                }
                // Any other value waits one frame, as in Unity.
                _Kind = WaitKind.NextFrame;
                return;
            }
        }

        private bool WaitForChild(CoroutineRunner child)
        {
            if (child == null || child.Done || child.Stopped) return false;
            _Kind = WaitKind.Child;
            _Child = child;
            child._Waiters.Add(this);
            return true;
        }

        private void Finish()
        {
            Done = true;
            PlayerLoop.Finished(this);
            // A parent waiting on this coroutine goes on at once.
            foreach (CoroutineRunner w in _Waiters.ToArray())
            {
                if (!w.Stopped && !w.Done && ReferenceEquals(w._Child, this))
                {
                    w._Child = null;
                    w.Step();
                }
            }
            _Waiters.Clear();
        }
    }
}
