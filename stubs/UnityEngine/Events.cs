// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction) (the engine is not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Holds the listeners added from code; Invoke runs them in the order they were added.</summary>
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> _Listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            _Listeners.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            _Listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (Delegate listener in _Listeners.ToArray())
            {
                ((UnityAction)listener)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            _Listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in _Listeners.ToArray())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }
}
