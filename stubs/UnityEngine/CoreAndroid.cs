// Stand-in for Unity's Android Java bridge (the engine is not rebuilt): calls go, by reflection, to a .NET class
// whose full name is the Java class name; with no such class or member a line is logged and default is returned.
using System;
using System.Reflection;

namespace UnityEngine
{
    // Only the class form is made (AndroidJavaClass): statics only.
    public class AndroidJavaObject
    {
        private readonly string _ClassName;
        private Type _Type;

        internal AndroidJavaObject(string className, Type type)
        {
            _ClassName = className;
            _Type = type;
        }

        // Looked up again while missing: the class's assembly may load after this object was made.
        private Type ClassType { get { return _Type ?? (_Type = AndroidBridge.FindType(_ClassName)); } }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidBridge.Call<object>(_ClassName, ClassType, methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return AndroidBridge.Call<ReturnType>(_ClassName, ClassType, methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return AndroidBridge.Get<FieldType>(_ClassName, ClassType, fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, AndroidBridge.FindTypeOrLog(className))
        {
        }
    }

    internal static class AndroidBridge
    {
        public static Type FindType(string className)
        {
            string name = className.Replace('$', '+');
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name, false);
                if (t != null) return t;
            }
            return null;
        }

        public static Type FindTypeOrLog(string className)
        {
            Type t = FindType(className);
            // Unity's AndroidJavaClass constructor throws AndroidJavaException when it cannot find
            // the Java class. This stub only logs and keeps a null type, which ClassType looks up
            // again while it stays null.
            if (t == null) Debug.Log("AndroidJavaClass: no class " + className);
            return t;
        }

        // Only statics are reached: the scripts call CallStatic and GetStatic.
        private const BindingFlags Statics = BindingFlags.Public | BindingFlags.Static;

        public static T Call<T>(string className, Type type, string methodName, object[] args)
        {
            object[] a = args ?? new object[0];
            if (type == null)
            {
                Debug.Log("AndroidJava: " + className + "." + methodName + " (no class)");
                return default(T);
            }
            foreach (MethodInfo m in type.GetMethods(Statics))
            {
                if (m.Name != methodName || m.IsGenericMethodDefinition) continue;
                object[] converted;
                if (!TryConvertArgs(m.GetParameters(), a, out converted)) continue;
                object r;
                try
                {
                    r = m.Invoke(null, converted);
                }
                catch (TargetInvocationException e)
                {
                    // The callee's own exception, as if the Java side had thrown it.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
                return ConvertResult<T>(r);
            }
            // Unity throws AndroidJavaException for a static method it cannot find. Here the call
            // is only logged and default(T) comes back.
            Debug.Log("AndroidJava: " + className + "." + methodName + " (no such method)");
            return default(T);
        }

        public static T Get<T>(string className, Type type, string fieldName)
        {
            if (type != null)
            {
                FieldInfo f = type.GetField(fieldName, Statics);
                if (f != null) return ConvertResult<T>(f.GetValue(null));
                // A readable static property also answers here, whereas Unity's GetStatic reads
                // only a Java static field.
                PropertyInfo p = type.GetProperty(fieldName, Statics);
                if (p != null && p.CanRead) return ConvertResult<T>(p.GetValue(null));
            }
            Debug.Log("AndroidJava: " + className + "." + fieldName + " (no such field)");
            return default(T);
        }

        private static bool TryConvertArgs(ParameterInfo[] ps, object[] args, out object[] converted)
        {
            converted = null;
            if (ps.Length != args.Length) return false;
            object[] res = new object[args.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                object v = args[i];
                if (v == null)
                {
                    if (pt.IsValueType) return false;
                    continue;
                }
                if (pt.IsInstanceOfType(v))
                {
                    res[i] = v;
                    continue;
                }
                try
                {
                    res[i] = ConvertTo(v, pt);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            converted = res;
            return true;
        }

        private static object ConvertTo(object v, Type t)
        {
            if (t.IsEnum) return Enum.ToObject(t, v);
            return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static T ConvertResult<T>(object r)
        {
            if (r == null) return default(T);
            if (r is T) return (T)r;
            if (typeof(T) == typeof(string)) return (T)(object)r.ToString();
            return (T)ConvertTo(r, typeof(T));
        }
    }
}
