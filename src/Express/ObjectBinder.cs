using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Marks a field to be filled, when its panel initialises, from the descendant GameObject of this
/// name: the GameObject itself for a GameObject field, otherwise the component of the field's type.
/// With bHardcode false a value already set (in the Inspector) is kept. A missing required one is
/// logged with its name.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ObjectBinderAttribute : Attribute
{
    public string ObjectName { get; private set; }
    public bool bHardcode { get; set; }
    public bool Required { get; set; }

    public ObjectBinderAttribute(string objectName, bool bHardcode = true)
    {
        this.ObjectName = objectName;
        this.bHardcode = bHardcode;
        this.Required = true;
    }
}

/// <summary>
/// Marks a component field whose own [ObjectBinder] fields are bound too, searched under that
/// component.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ObjectBinderRootAttribute : Attribute
{
}

/// <summary>
/// Reads the binder attributes of an object and fills its fields.
/// </summary>
public static class ObjectBinderUtils
{
    private const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Binds every marked field of target (base classes included) from the descendants of root,
    /// inactive ones included; returns false when a required one was not found.
    /// </summary>
    public static bool BindObjects(object target, Transform root)
    {
        bool bAllFound = true;
        for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(FIELD_FLAGS))
            {
                ObjectBinderAttribute binder = (ObjectBinderAttribute)Attribute.GetCustomAttribute(field, typeof(ObjectBinderAttribute));
                if (binder != null && !BindField(target, field, binder, root))
                {
                    bAllFound = false;
                }

                if (field.IsDefined(typeof(ObjectBinderRootAttribute), false))
                {
                    Component nested = field.GetValue(target) as Component;
                    if (nested != null && !BindObjects(nested, nested.transform))
                    {
                        bAllFound = false;
                    }
                }
            }
        }
        return bAllFound;
    }

    private static bool BindField(object target, FieldInfo field, ObjectBinderAttribute binder, Transform root)
    {
        if (!binder.bHardcode)
        {
            UnityEngine.Object current = field.GetValue(target) as UnityEngine.Object;
            if (current != null)
            {
                return true;
            }
        }

        object value = null;
        Transform found = FindDescendant(root, binder.ObjectName);
        if (found != null)
        {
            if (field.FieldType == typeof(GameObject))
            {
                value = found.gameObject;
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
            {
                Component comp = found.GetComponent(field.FieldType);
                if (comp != null)
                {
                    value = comp;
                }
            }
        }

        if (value == null)
        {
            if (binder.Required)
            {
                BelnoRex.LogError("ObjectBinder can not find " + binder.ObjectName + " (" + field.FieldType.Name + ") for " + target.GetType().Name + "." + field.Name);
                return false;
            }
            return true;
        }

        field.SetValue(target, value);
        return true;
    }

    /// <summary>
    /// Depth first, root excluded; the first descendant with the exact name wins.
    /// </summary>
    public static Transform FindDescendant(Transform root, string objectName)
    {
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (child.name == objectName)
            {
                return child;
            }
            Transform found = FindDescendant(child, objectName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
