using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods on Unity and collection types used all over the project.
/// </summary>
public static class UnityCoreExtension
{
    /// <summary>
    /// Tolerance of EqualZero and of FloatEqual without an explicit one.
    /// </summary>
    public const float FLOAT_EPSILON = 0.000001f;

    // ---------------------------------------------------------------- components

    /// <summary>
    /// The component of type T on the GameObject, added first when there is none.
    /// </summary>
    public static T GetAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    public static T GetAddComponent<T>(this Component comp) where T : Component
    {
        return comp.gameObject.GetAddComponent<T>();
    }

    public static RectTransform Rect(this GameObject go)
    {
        return go.transform as RectTransform;
    }

    public static RectTransform Rect(this Component comp)
    {
        return comp.transform as RectTransform;
    }

    public static UnityEngine.CanvasGroup CanvasGroup(this Component comp)
    {
        return comp.GetAddComponent<UnityEngine.CanvasGroup>();
    }

    /// <summary>
    /// Local position zero, local rotation identity, local scale one; returns the GameObject.
    /// </summary>
    public static GameObject ResetTransform(this GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void SetLocalTransAsHolder(this Transform trans, TransHolder holder)
    {
        holder.SetAsLocal(trans);
    }

    // ---------------------------------------------------------------- math

    public static bool EqualZero(this float value)
    {
        return Mathf.Abs(value) < FLOAT_EPSILON;
    }

    public static bool FloatEqual(float a, float b, float epsilon = FLOAT_EPSILON)
    {
        return Mathf.Abs(a - b) < epsilon;
    }

    /// <summary>
    /// The rotation with the Euler angles (degrees) added to its own.
    /// </summary>
    public static Quaternion AddEularAngle(this Quaternion rotation, Vector3 eulerAngles)
    {
        return Quaternion.Euler(rotation.eulerAngles + eulerAngles);
    }

    // ---------------------------------------------------------------- textures

    /// <summary>
    /// A sprite over the whole texture, pivot in the centre.
    /// </summary>
    public static Sprite ToSprite(this Texture2D texture)
    {
        return Sprite.Create(texture, new UnityEngine.Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    // ---------------------------------------------------------------- collections and strings

    /// <summary>
    /// Sets the value, adding the key when it is missing.
    /// </summary>
    public static void SetAddValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue value)
    {
        dic[key] = value;
    }

    public static void AddIfNotContain<T>(this List<T> list, T item)
    {
        if (!list.Contains(item))
        {
            list.Add(item);
        }
    }

    public static string ListToString<T>(this List<T> list, string separator)
    {
        return string.Join(separator, list);
    }

    public static Uri ToUrl(this string url)
    {
        return new Uri(url);
    }
}
