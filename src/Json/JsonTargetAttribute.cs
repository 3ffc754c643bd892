using System;
using System.Reflection;

/// <summary>
/// Marks a class or field for FastJson.
/// On a class, the name is the id the experience registries key the class by, and the attribute
/// means that only the [JsonTarget] fields of the class (and its bases) are mapped.
/// On a field, the name is the JSON key of that field.
/// Classes with no attribute at all, on the class or any field, are mapped by public member name.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
public class JsonTargetAttribute : Attribute
{
    public string Name { get; private set; }

    public JsonTargetAttribute()
    {
    }

    public JsonTargetAttribute(string name)
    {
        Name = name;
    }

    /// <summary>
    /// The name given on the class itself (not inherited), or null when it has none.
    /// </summary>
    public static string GetJsonName(Type type)
    {
        JsonTargetAttribute attribute = type.GetCustomAttribute<JsonTargetAttribute>(false);
        return attribute == null ? null : attribute.Name;
    }
}
