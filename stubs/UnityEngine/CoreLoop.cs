// Stand-in for Unity's player loop and UnityEngine.Time (the engine is not rebuilt): a program or test drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        // The loop is the clock: real time advances by the unscaled frame time.
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void ResetClock()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    // Finds Unity messages (Awake, Update, ...) by reflection: the most-derived declaration wins, private ones included.
    internal static class MessageCache
    {
        private static readonly ConcurrentDictionary<ValueTuple<Type, string, int>, MethodInfo> _Cache = new ConcurrentDictionary<ValueTuple<Type, string, int>, MethodInfo>();

        // A class below the engine's bases (MonoBehaviour, Behaviour, Component, Object): where messages and serialized fields are looked for.
        public static bool IsBelowEngineBase(Type t)
        {
            return t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object);
        }

        public static MethodInfo Find(Type type, string name, int paramCount)
        {
            // The factory reads the key only, so no closure is made on each (per-frame) call.
            return _Cache.GetOrAdd(ValueTuple.Create(type, name, paramCount), delegate (ValueTuple<Type, string, int> k)
            {
                for (Type t = k.Item1; IsBelowEngineBase(t); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == k.Item2 && m.GetParameters().Length == k.Item3 && !m.IsGenericMethodDefinition) return m;
                    }
                }
                return null;
            });
        }

        // A method taking no argument or one argument the value fits (SendMessage).
        public static MethodInfo FindForValue(Type type, string name, object value)
        {
            for (Type t = type; IsBelowEngineBase(t); t = t.BaseType)
            {
                MethodInfo noArg = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1)
                    {
                        Type pt = ps[0].ParameterType;
                        if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) return m;
                    }
                    else if (ps.Length == 0)
                    {
                        noArg = m;
                    }
                }
                if (noArg != null) return noArg;
            }
            return null;
        }

        // Calls a message the way Unity does: an exception is logged and the loop goes on.
        public static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }

    public static class PlayerLoop
    {
        private static readonly List<GameObject> _GameObjects = new List<GameObject>();
        private static readonly List<CoroutineRunner> _Coroutines = new List<CoroutineRunner>();
        private static readonly List<CoroutineRunner> _EndOfFrame = new List<CoroutineRunner>();
        private static readonly List<CoroutineRunner> _AfterFixed = new List<CoroutineRunner>();
        private static readonly List<Object> _PendingDestroys = new List<Object>();
        private static readonly ConcurrentQueue<Action> _Posted = new ConcurrentQueue<Action>();
        private static readonly object _Lock = new object();

        // Registry of live game objects

        internal static void Register(GameObject go)
        {
            lock (_Lock) _GameObjects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            lock (_Lock) _GameObjects.Remove(go);
        }

        internal static GameObject[] SnapshotGameObjects()
        {
            lock (_Lock) return _GameObjects.ToArray();
        }

        // Frames

        public static void RunFrames(int n, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < n; i++)
            {
                RunFrame(deltaTime);
            }
        }

        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            // A long frame is taken whole here: the given frame time is scaled by timeScale with
            // no upper limit. Unity caps deltaTime at Time.maximumDeltaTime.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            Action a;
            while (_Posted.TryDequeue(out a))
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            List<MonoBehaviour> scripts = LiveScripts();
            foreach (MonoBehaviour b in scripts)
            {
                if (!b._bStarted && IsRunning(b))
                {
                    b._bStarted = true;
                    object r = SendLifecycle(b, "Start");
                    IEnumerator routine = r as IEnumerator;
                    if (routine != null) StartCoroutine(b, routine);
                }
            }
            foreach (MonoBehaviour b in scripts)
            {
                if (b._bStarted && IsRunning(b)) SendLifecycle(b, "Update");
            }
            ResumeCoroutines();
            foreach (MonoBehaviour b in scripts)
            {
                if (b._bStarted && IsRunning(b)) SendLifecycle(b, "LateUpdate");
            }
            // FixedUpdate is sent exactly once per frame, after LateUpdate, whatever
            // fixedDeltaTime and deltaTime are. Unity runs it zero or more times per frame on the
            // fixed timestep, before Update.
            foreach (MonoBehaviour b in scripts)
            {
                if (b._bStarted && IsRunning(b)) SendLifecycle(b, "FixedUpdate");
            }
            // Coroutines that wait for a fixed update resume here, in the same frame, after the
            // single FixedUpdate pass. In Unity they resume after the next physics step, which
            // comes before Update.
            ResumeList(_AfterFixed);
            // End-of-frame waits resume right after the fixed-update waits, and nothing is
            // rendered. In Unity they resume once the frame has been rendered.
            ResumeList(_EndOfFrame);
            FlushDestroys();
            Input.EndFrame();
        }

        private static bool IsRunning(MonoBehaviour b)
        {
            return !b._bDestroyed && b._bAwoken && b.enabled && b.gameObject._bActiveApplied;
        }

        // The scripts (MonoBehaviours) of the active objects: only they get messages.
        private static List<MonoBehaviour> LiveScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in SnapshotGameObjects())
            {
                if (go._bDestroyed || !go._bActiveApplied) continue;
                foreach (Component c in go.ComponentList)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null) list.Add(b);
                }
            }
            return list;
        }

        internal static object SendLifecycle(Behaviour b, string message)
        {
            if (!(b is MonoBehaviour)) return null;
            MethodInfo m = MessageCache.Find(b.GetType(), message, 0);
            if (m == null) return null;
            return MessageCache.Invoke(b, m, null);
        }

        public static void Post(Action a)
        {
            if (a != null) _Posted.Enqueue(a);
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in LiveScripts())
            {
                if (b._bDestroyed) continue;
                MethodInfo m = MessageCache.Find(b.GetType(), "OnApplicationPause", 1);
                if (m != null) MessageCache.Invoke(b, m, new object[] { paused });
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in LiveScripts())
            {
                if (b._bDestroyed) continue;
                SendLifecycle(b, "OnApplicationQuit");
            }
        }

        // Destroys every object, clears queues and coroutines, and resets Time, so tests are isolated.
        public static void Reset()
        {
            // A few passes: OnDestroy may create objects (e.g. a singleton read while it goes away).
            for (int pass = 0; pass < 3; pass++)
            {
                foreach (GameObject go in SnapshotGameObjects())
                {
                    if (!go._bDestroyed && ReferenceEquals(go.transform.parent, null)) Object.DestroyImmediate(go);
                }
            }
            lock (_Lock) _GameObjects.Clear();
            _Coroutines.Clear();
            _EndOfFrame.Clear();
            _AfterFixed.Clear();
            _PendingDestroys.Clear();
            Action a;
            while (_Posted.TryDequeue(out a)) { }
            Time.ResetClock();
            Input.ResetState();
            Resources.ResetState();
        }

        // Destroy

        internal static void ScheduleDestroy(Object obj)
        {
            _PendingDestroys.Add(obj);
        }

        private static void FlushDestroys()
        {
            Object[] due = _PendingDestroys.ToArray();
            _PendingDestroys.Clear();
            foreach (Object o in due)
            {
                if (!o._bDestroyed) o.DestroyNow();
            }
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            CoroutineRunner r = new CoroutineRunner(owner, routine);
            _Coroutines.Add(r);
            r.Step();
            return r.Handle;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c != null) Stop(c.Runner);
        }

        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (CoroutineRunner r in _Coroutines.ToArray())
            {
                if (ReferenceEquals(r.Owner, owner)) Stop(r);
            }
        }

        private static void Stop(CoroutineRunner r)
        {
            r.Stopped = true;
            Finished(r);
        }

        internal static void Finished(CoroutineRunner r)
        {
            _Coroutines.Remove(r);
            _EndOfFrame.Remove(r);
            _AfterFixed.Remove(r);
        }

        internal static void WaitEndOfFrame(CoroutineRunner r)
        {
            _EndOfFrame.Add(r);
        }

        internal static void WaitFixed(CoroutineRunner r)
        {
            _AfterFixed.Add(r);
        }

        private static void ResumeCoroutines()
        {
            foreach (CoroutineRunner r in _Coroutines.ToArray())
            {
                if (r.Stopped || r.Done) continue;
                if (r.Owner._bDestroyed || !r.Owner.gameObject.activeInHierarchy)
                {
                    Stop(r);
                    continue;
                }
                if (r.IsReady()) r.Step();
            }
        }

        private static void ResumeList(List<CoroutineRunner> list)
        {
            CoroutineRunner[] due = list.ToArray();
            list.Clear();
            foreach (CoroutineRunner r in due)
            {
                if (r.Stopped || r.Done) continue;
                if (r.Owner._bDestroyed || !r.Owner.gameObject.activeInHierarchy)
                {
                    Stop(r);
                    continue;
                }
                r.Step();
            }
        }
    }
}
