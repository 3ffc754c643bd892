// Stand-in for Unity's UnityEngine.Object (the engine is not rebuilt): naming, destroy, find, instantiate, null semantics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _Name = "";
        internal bool _bDestroyed;

        public string name
        {
            get { return GetNameInternal(); }
            set { SetNameInternal(value); }
        }

        internal virtual string GetNameInternal() { return _Name; }

        internal virtual void SetNameInternal(string value) { _Name = value ?? ""; }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o._bDestroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            // A destroyed object equals null (and any other destroyed object), as in Unity.
            if (!IsAlive(x) && !IsAlive(y)) return true;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        // Destroy is deferred to the end of the current frame, as in Unity.
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj)) return;
            PlayerLoop.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj)) return;
            obj.DestroyNow();
        }

        /// <summary>
        /// The flag is ignored, so any live object is destroyed at once. Unity refuses to destroy
        /// an asset unless this flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            DestroyImmediate(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // There is one scene only; every object already lives for the whole run.
        }

        internal virtual void DestroyNow()
        {
            _bDestroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EnumerateLiveObjects(type))
            {
                return o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in EnumerateLiveObjects(typeof(T)))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        // Live objects active in the hierarchy: game objects and their components.
        private static IEnumerable<Object> EnumerateLiveObjects(Type type)
        {
            foreach (GameObject go in PlayerLoop.SnapshotGameObjects())
            {
                if (go._bDestroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.ComponentList.ToArray())
                {
                    if (!c._bDestroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCloner.Clone(original, parent);
        }
    }
}
