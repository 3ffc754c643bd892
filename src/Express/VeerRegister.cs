using System;
using System.Collections.Generic;
using System.Reflection;

namespace VeerRegister
{
    /// <summary>
    /// Marks a register class and each static entry in it; only tagged static fields of tagged
    /// classes are collected.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class VeerRegisterTagAttribute : Attribute
    {
    }

    /// <summary>
    /// Base of every registered entry; the register keys it by RegisterId.
    /// </summary>
    public abstract class VeerRegisteredTypeBase
    {
        public string RegisterId { get; private set; }

        protected VeerRegisteredTypeBase(string registerId)
        {
            RegisterId = registerId;
        }
    }

    /// <summary>
    /// Lookup of the entries of type T by id. On first use it collects, by reflection, every
    /// [VeerRegisterTag] static field of type T declared in a [VeerRegisterTag] class deriving from
    /// this register. A later entry with an id already taken replaces the earlier one.
    /// </summary>
    public class VeerTypedRegister<T> where T : VeerRegisteredTypeBase
    {
        private static Dictionary<string, T> _Dic;

        public static T GetInfo(string id)
        {
            T info;
            if (id != null && GeDic().TryGetValue(id, out info))
            {
                return info;
            }
            return null;
        }

        public static Dictionary<string, T> GeDic()
        {
            if (_Dic == null)
            {
                _Dic = CollectEntries();
            }
            return _Dic;
        }

        private static Dictionary<string, T> CollectEntries()
        {
            var dic = new Dictionary<string, T>();
            Type registerBase = typeof(VeerTypedRegister<T>);
            foreach (Type type in registerBase.Assembly.GetTypes())
            {
                if (!registerBase.IsAssignableFrom(type) || !type.IsDefined(typeof(VeerRegisterTagAttribute), false))
                {
                    continue;
                }
                // Declaration order, so base class entries are not read twice.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(T).IsAssignableFrom(field.FieldType) || !field.IsDefined(typeof(VeerRegisterTagAttribute), false))
                    {
                        continue;
                    }
                    T info = field.GetValue(null) as T;
                    if (info != null && info.RegisterId != null)
                    {
                        dic[info.RegisterId] = info;
                    }
                }
            }
            return dic;
        }
    }
}
