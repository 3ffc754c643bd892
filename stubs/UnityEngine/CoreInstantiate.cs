// Stand-in for Unity's Object.Instantiate (the engine is not rebuilt): deep clone of a game object, its components and children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        private sealed class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        public static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo == null)
            {
                // A plain asset (material, scriptable object, ...): a shallow copy.
                Object copy = (Object)CloneShallow(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";

            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
            }

            // Under a parent the clone keeps the original's local placement (copied by CloneTree), else it takes its world placement.
            Transform rt = root.transform;
            Transform srcT = srcGo.transform;
            if (!ReferenceEquals(parent, null))
            {
                rt.SetParentForClone(parent);
            }
            else
            {
                rt.position = srcT.position;
                rt.rotation = srcT.rotation;
            }

            root.UpdateActiveState();
            if (srcComp != null) return (Object)map[srcComp];
            return root;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, true);
            go.layer = src.layer;
            go.tag = src.tag;
            go.SetActiveSelfRaw(src.activeSelf);
            if (src.transform is RectTransform) go.ReplaceTransformWithRect();
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocalFrom(src.transform);
            foreach (Component c in src.ComponentList)
            {
                if (c is Transform || c._bDestroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AddClonedComponent(copy);
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).SetEnabledRaw(b.enabled);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.ChildList)
            {
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.SetParentForClone(go.transform);
            }
            return go;
        }

        private static object CloneShallow(object o)
        {
            MethodInfo mwc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return mwc.Invoke(o, null);
        }

        // Fields are copied as Unity serializes them: public or [SerializeField] fields of game scripts;
        // for the stand-in's own UnityEngine types (whose fields stand for Unity's serialized state) every field.
        private static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; MessageCache.IsBelowEngineBase(t); t = t.BaseType)
            {
                bool bEngineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsCopied(f, bEngineType)) continue;
                    object v = f.GetValue(src);
                    object copy;
                    if (TryCopyValue(v, f.FieldType, map, depth, out copy)) f.SetValue(dst, copy);
                }
            }
        }

        private static bool IsCopied(FieldInfo f, bool bEngineType)
        {
            if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (bEngineType) return true;
            if (f.IsInitOnly) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        private static bool IsSerializableClass(Type t)
        {
            if (t.Assembly == typeof(Object).Assembly) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        private static bool TryCopyValue(object v, Type declared, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = null;
            // A null field stays null in the clone. After Unity's copy, a null serialized list or
            // array becomes an empty one, and a null field of a serializable class becomes a new
            // instance.
            if (v == null) return true;
            Type vt = v.GetType();
            if (vt.IsValueType || v is string || v is Type)
            {
                // A struct is copied as one whole value, so a list inside a serializable struct is
                // shared with the original. Unity copies such a struct's serialized fields one by
                // one.
                copy = v;
                return true;
            }
            if (v is Delegate) return false;
            Object uo = v as Object;
            if (!ReferenceEquals(uo, null))
            {
                object mapped;
                copy = map.TryGetValue(v, out mapped) ? mapped : v;
                return true;
            }
            if (depth > 10) return false;
            if (vt.IsArray)
            {
                Array a = (Array)v;
                Type et = vt.GetElementType();
                Array na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object ec;
                    if (TryCopyValue(a.GetValue(i), et, map, depth + 1, out ec)) na.SetValue(ec, i);
                }
                copy = na;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList nl = (IList)Activator.CreateInstance(vt);
                Type et = vt.GetGenericArguments()[0];
                foreach (object e in src)
                {
                    object ec;
                    if (TryCopyValue(e, et, map, depth + 1, out ec)) nl.Add(ec);
                }
                copy = nl;
                return true;
            }
            if (IsSerializableClass(vt) && !(v is IDictionary))
            {
                object n = RuntimeHelpers.GetUninitializedObject(vt);
                ConstructorInfo ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null)
                {
                    try
                    {
                        n = ctor.Invoke(null);
                    }
                    catch (TargetInvocationException)
                    {
                        n = RuntimeHelpers.GetUninitializedObject(vt);
                    }
                }
                CopyFields(v, n, vt, map, depth + 1);
                copy = n;
                return true;
            }
            return false;
        }
    }
}
