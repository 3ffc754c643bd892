/*
 * Turns JSON held in JSONObject trees into typed objects and turns objects back into JSON text,
 * both by recursion over the value's type. ReadValue picks a branch by the target type and calls
 * itself for every element, entry and member. WriteValue picks a branch by the runtime type of the
 * value and appends to one shared StringBuilder. Both take the members of a class from a
 * JsonMemberMap that is built once per type and cached, and WriteValue first looks for a
 * serializer registered for the exact type. The two caches share one lock, since the async helpers
 * run ReadValue on worker threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Maps JSON onto classes and writes them back.
/// Which members are mapped, and under which keys:
/// - a class that carries [JsonTarget] itself, on a base class or on any field maps only its
///   [JsonTarget] fields, each under the name given on the field (or the field name);
/// - any other class maps its public fields and public read-write properties by their names.
/// Inherited members are mapped too. Serialize writes the same keys that reading takes.
/// Reading converts string, bool, the number types, enums (from a number or a name), arrays,
/// List, Dictionary with string keys, Vector2/Vector3 from [x,y(,z)], JSONObject (kept as it is)
/// and nested classes. A string member also takes an object or array, as its JSON text.
/// A key that is missing or null leaves the member's default; a value of the wrong type fails
/// the whole call.
/// </summary>
public static class FastJson
{
    /// <summary>
    /// A registered serializer must append exactly one complete JSON value to sb, because
    /// WriteValue places its output between separators and keys with nothing added around it.
    /// </summary>
    public delegate void Serializer(StringBuilder sb, object obj);

    /// <summary>
    /// One mapped member under its JSON key. BuildMemberMap sets exactly one of Field and Property,
    /// and every accessor below checks Field first and otherwise uses Property.
    /// </summary>
    private class JsonMember
    {
        public string Key;
        public FieldInfo Field;
        public PropertyInfo Property;

        public Type ValueType
        {
            get { return Field != null ? Field.FieldType : Property.PropertyType; }
        }

        public object GetValue(object target)
        {
            return Field != null ? Field.GetValue(target) : Property.GetValue(target, null);
        }

        public void SetValue(object target, object value)
        {
            if (Field != null)
            {
                Field.SetValue(target, value);
            }
            else
            {
                Property.SetValue(target, value, null);
            }
        }
    }

    /// <summary>
    /// The same members in two shapes: MemberList gives the order in which Serialize writes keys,
    /// and MemberDic finds a member by key while reading. AddMember keeps the two in step.
    /// </summary>
    private class JsonMemberMap
    {
        public List<JsonMember> MemberList = new List<JsonMember>();
        public Dictionary<string, JsonMember> MemberDic = new Dictionary<string, JsonMember>();
    }

    /// <summary>
    /// Guards both dictionaries below, because registration, serializer lookup and member-map
    /// building can come from the main thread and from worker threads of the async helpers at the
    /// same time.
    /// </summary>
    private static readonly object _Lock = new object();
    private static readonly Dictionary<Type, Serializer> _SerializerDic = new Dictionary<Type, Serializer>();
    private static readonly Dictionary<Type, JsonMemberMap> _MemberMapDic = new Dictionary<Type, JsonMemberMap>();

    /// <summary>
    /// From now on, Serialize writes every value of exactly this type with the given serializer.
    /// </summary>
    public static void RegisterSerializer(Type type, Serializer serializer)
    {
        lock (_Lock)
        {
            // Indexer assignment, so registering the same type again replaces the earlier
            // serializer. WriteValue looks up value.GetType(), so a serializer for a base class or
            // interface is never picked for derived values, and ReadValue never consults these
            // serializers.
            _SerializerDic[type] = serializer;
        }
    }

    public static string Serialize(object obj)
    {
        StringBuilder sb = new StringBuilder();
        // A null obj gives the text null.
        WriteValue(sb, obj);
        return sb.ToString();
    }

    /// <summary>
    /// Parses the text and maps it. Returns default(T) when the text is empty, malformed or does
    /// not fit T.
    /// </summary>
    public static T Deserialize<T>(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return default(T);
        }
        try
        {
            // Any exception thrown by JSONObject.Create or while mapping ends in the catch below.
            // That includes the FormatException from WrongType, an OverflowException from
            // Convert.ChangeType and an ArgumentException from Enum.Parse.
            return (T)ReadValue(JSONObject.Create(json), typeof(T));
        }
        catch (Exception)
        {
            return default(T);
        }
    }

    /// <summary>
    /// Returns default(T) when the JSON does not fit T.
    /// </summary>
    public static T Deserialize<T>(JSONObject json)
    {
        try
        {
            return (T)ReadValue(json, typeof(T));
        }
        catch (Exception)
        {
            return default(T);
        }
    }

    /// <summary>
    /// Returns null when the JSON does not fit the type.
    /// </summary>
    public static object Deserialize(JSONObject json, Type type)
    {
        try
        {
            return ReadValue(json, type);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Throws when the JSON does not fit T; the experience helpers call it through reflection
    /// (the only public static method of this name) and catch that.
    /// </summary>
    public static T DeserializeJson<T>(JSONObject json)
    {
        // Exceptions reach the caller unchanged: a FormatException for a JSON kind that does not
        // fit, and others from the conversions, e.g. an OverflowException for 300 read into a
        // byte.
        return (T)ReadValue(json, typeof(T));
    }

    /// <summary>
    /// Maps on a worker thread; the callback runs on the main thread with (false, default) when
    /// the JSON does not fit T.
    /// </summary>
    public static void AsyncDeserializeJson<T>(JSONObject json, Action<bool, T> callback)
    {
        // The cast to T happens only on success, where value came from ReadValue with typeof(T).
        // On failure value is null and the callback gets default(T) without a cast, because
        // casting null to a value type would throw.
        AsyncDeserializeJson(json, typeof(T), (bSuccess, value) => callback(bSuccess, bSuccess ? (T)value : default(T)));
    }

    public static void AsyncDeserializeJson(JSONObject json, Type type, Action<bool, object> callback)
    {
        // Unity stops a coroutine when the GameObject of its MonoBehaviour is deactivated or
        // destroyed, so in that case the callback never runs.
        VeerYeast.MonoSingleton<App>.Instance.StartCoroutine(DeserializeOnWorker(json, type, callback));
    }

    /// <summary>
    /// Maps on a worker thread and waits for it frame by frame, so the callback runs in a later
    /// frame on the main thread.
    /// </summary>
    private static IEnumerator DeserializeOnWorker(JSONObject json, Type type, Action<bool, object> callback)
    {
        // ReadValue runs on the thread pool and reads the JSONObject tree there while the main
        // thread goes on, so the tree is shared with the worker until the callback.
        Task<object> task = Task.Run(() => ReadValue(json, type));
        // A do-while yields at least once, so even a task that has already finished calls back in
        // a later frame, never from inside AsyncDeserializeJson.
        do
        {
            yield return null;
        }
        while (!task.IsCompleted);
        // Any exception leaves the task Faulted and gives (false, null). The exception itself is
        // not passed on.
        bool bSuccess = task.Status == TaskStatus.RanToCompletion;
        callback(bSuccess, bSuccess ? task.Result : null);
    }

    #region Read

    private static object ReadValue(JSONObject json, Type type)
    {
        // This check comes before the null test, so a JSONObject target gets the node itself, even
        // a null node.
        if (type == typeof(JSONObject))
        {
            return json;
        }
        if (json == null || json.IsNull)
        {
            // A value type gets its default, e.g. 0 for int or Vector3.zero. For a Nullable type
            // Activator gives null, because this runs before the unwrapping below.
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        Type underlyingType = Nullable.GetUnderlyingType(type);
        if (underlyingType != null)
        {
            // From here an int? reads exactly like an int. The boxed int is also a valid value to
            // store in an int? member.
            type = underlyingType;
        }

        if (type == typeof(string))
        {
            if (json.IsString)
            {
                return json.str;
            }
            if (json.IsObject || json.IsArray)
            {
                // An object or array is kept as its JSON text, e.g. {"a":1} read into a string
                // gives the text that JSONObject.ToString writes for it.
                return json.ToString();
            }
            throw WrongType(json, type);
        }
        if (type == typeof(bool))
        {
            if (json.IsBool)
            {
                return json.b;
            }
            throw WrongType(json, type);
        }
        if (type.IsEnum)
        {
            if (json.IsNumber)
            {
                // The long cast cuts off a fraction, e.g. 2.7 gives 2. Enum.ToObject accepts any
                // number, so 99 gives an enum value with no name.
                return Enum.ToObject(type, json.useInt ? json.i : (long)json.n);
            }
            if (json.IsString)
            {
                // The name is matched ignoring case. Enum.Parse also takes comma-separated names
                // and numeric strings, and an unknown name throws ArgumentException.
                return Enum.Parse(type, json.str, true);
            }
            throw WrongType(json, type);
        }
        // bool and enums were taken above, so this covers the remaining primitives (the number
        // types and char) and decimal.
        if (type.IsPrimitive || type == typeof(decimal))
        {
            if (!json.IsNumber)
            {
                throw WrongType(json, type);
            }
            if (json.useInt)
            {
                // Convert.ChangeType checks the range, e.g. 300 into a byte throws
                // OverflowException.
                return Convert.ChangeType(json.i, type, CultureInfo.InvariantCulture);
            }
            // A fraction read into an integer type rounds to the nearest value with ties to even,
            // e.g. 2.5 gives 2 and 3.5 gives 4. A fraction read into a char throws
            // InvalidCastException.
            return Convert.ChangeType(json.n, type, CultureInfo.InvariantCulture);
        }
        if (type == typeof(Vector2))
        {
            // E.g. [1,2,3] read as a Vector2 gives (1,2): ReadFloats needs at least two items and
            // ignores the rest.
            float[] xy = ReadFloats(json, 2);
            return new Vector2(xy[0], xy[1]);
        }
        if (type == typeof(Vector3))
        {
            float[] xyz = ReadFloats(json, 3);
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        if (type.IsArray)
        {
            if (!json.IsArray)
            {
                throw WrongType(json, type);
            }
            Type elementType = type.GetElementType();
            // The array is sized from json.Count up front. A null item becomes the element type's
            // default, e.g. 0 in an int[] or null in a string[].
            Array array = Array.CreateInstance(elementType, json.Count);
            for (int i = 0; i < json.Count; i++)
            {
                array.SetValue(ReadValue(json[i], elementType), i);
            }
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            if (!json.IsArray)
            {
                throw WrongType(json, type);
            }
            Type elementType = type.GetGenericArguments()[0];
            // Activator creates an empty List<T>, and IList.Add takes each boxed item.
            IList list = (IList)Activator.CreateInstance(type);
            for (int i = 0; i < json.Count; i++)
            {
                list.Add(ReadValue(json[i], elementType));
            }
            return list;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            Type[] argTypes = type.GetGenericArguments();
            // keys and list are read as parallel lists of the object's keys and values. A key that
            // appears twice is set twice, so the later value wins.
            if (argTypes[0] != typeof(string) || !json.IsObject)
            {
                throw WrongType(json, type);
            }
            IDictionary dic = (IDictionary)Activator.CreateInstance(type);
            for (int i = 0; i < json.Count; i++)
            {
                dic[json.keys[i]] = ReadValue(json.list[i], argTypes[1]);
            }
            return dic;
        }
        if (type.IsAbstract || type.IsInterface || type == typeof(object) || !json.IsObject)
        {
            throw WrongType(json, type);
        }

        // The true argument allows a non-public parameterless constructor. A type with no
        // parameterless constructor throws MissingMethodException, which fails the whole call.
        // Field initializers run here.
        object target = Activator.CreateInstance(type, true);
        // Keys are matched exactly, so a key that differs only in case matches no member and is
        // skipped like any other unknown key.
        Dictionary<string, JsonMember> memberDic = GetMemberMap(type).MemberDic;
        for (int i = 0; i < json.Count; i++)
        {
            JsonMember member;
            if (!memberDic.TryGetValue(json.keys[i], out member))
            {
                continue;
            }
            JSONObject valueJson = json.list[i];
            if (valueJson == null || valueJson.IsNull)
            {
                continue;
            }
            // A repeated key sets the member again, so the last value wins. For a struct, target
            // is a box, and SetValue writes into that same box, which is what gets returned.
            member.SetValue(target, ReadValue(valueJson, member.ValueType));
        }
        return target;
    }

    private static float[] ReadFloats(JSONObject json, int count)
    {
        // An array with extra items passes this check. An array with fewer items, or any other
        // kind of JSON, throws.
        if (!json.IsArray || json.Count < count)
        {
            throw WrongType(json, typeof(float[]));
        }
        float[] values = new float[count];
        for (int i = 0; i < count; i++)
        {
            // Each item goes through ReadValue, so it must be a number. A null item reads as 0.
            values[i] = (float)ReadValue(json[i], typeof(float));
        }
        return values;
    }

    private static Exception WrongType(JSONObject json, Type type)
    {
        // The exception is returned rather than thrown, so callers write throw WrongType(...) and
        // the compiler sees every branch ending.
        return new FormatException("FastJson: cannot read " + json.type + " as " + type.FullName);
    }

    #endregion

    #region Write

    private static void WriteValue(StringBuilder sb, object value)
    {
        if (value == null)
        {
            sb.Append("null");
            return;
        }
        Type type = value.GetType();
        // The lock covers only the lookup, so a serializer runs outside it. A registered
        // serializer wins over every case below, even string.
        Serializer serializer = null;
        lock (_Lock)
        {
            _SerializerDic.TryGetValue(type, out serializer);
        }
        if (serializer != null)
        {
            serializer(sb, value);
            return;
        }

        if (value is string || value is char)
        {
            // A char is written as a one-character string.
            WriteString(sb, value.ToString());
        }
        else if (value is bool)
        {
            sb.Append((bool)value ? "true" : "false");
        }
        else if (value is JSONObject)
        {
            // The node's own text is appended as it is, with no escaping here.
            sb.Append(value.ToString());
        }
        else if (type.IsEnum)
        {
            // An enum is written as its number, e.g. a value B = 2 gives 2, which ReadValue takes
            // back through Enum.ToObject.
            sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }
        else if (value is float)
        {
            // "R" gives text that parses back to the same float, e.g. 0.1f writes 0.1 and not the
            // digits of the widened double. The widening to double serves only the NaN and
            // infinity check.
            WriteNumber(sb, (float)value, ((float)value).ToString("R", CultureInfo.InvariantCulture));
        }
        else if (value is double)
        {
            WriteNumber(sb, (double)value, ((double)value).ToString("R", CultureInfo.InvariantCulture));
        }
        else if (type.IsPrimitive || value is decimal)
        {
            // The remaining primitives and decimal are written with the invariant culture, so 1.5m
            // is always 1.5 and never 1,5.
            sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        else if (value is Vector2)
        {
            Vector2 v2 = (Vector2)value;
            // Written as [x,y] through the float-array path, the same shape ReadFloats expects.
            WriteValue(sb, new float[] { v2.x, v2.y });
        }
        else if (value is Vector3)
        {
            Vector3 v3 = (Vector3)value;
            WriteValue(sb, new float[] { v3.x, v3.y, v3.z });
        }
        else if (value is IDictionary)
        {
            // This branch must come before IEnumerable, because a dictionary is also enumerable
            // and would otherwise be written as an array of entries. Keys of any type become
            // strings through Convert.ToString, e.g. key 5 becomes "5".
            sb.Append('{');
            bool bFirst = true;
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                if (!bFirst)
                {
                    sb.Append(',');
                }
                bFirst = false;
                WriteString(sb, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                sb.Append(':');
                WriteValue(sb, entry.Value);
            }
            sb.Append('}');
        }
        else if (value is IEnumerable)
        {
            // string is IEnumerable too and stays out of this branch only because it was handled
            // first. Arrays, lists and other sequences write their items in enumeration order.
            sb.Append('[');
            bool bFirst = true;
            foreach (object item in (IEnumerable)value)
            {
                if (!bFirst)
                {
                    sb.Append(',');
                }
                bFirst = false;
                WriteValue(sb, item);
            }
            sb.Append(']');
        }
        else
        {
            // Any other value is written member by member in MemberList order, base-class members
            // first. Nothing records visited objects, so the value graph must not contain a cycle.
            sb.Append('{');
            bool bFirst = true;
            foreach (JsonMember member in GetMemberMap(type).MemberList)
            {
                if (!bFirst)
                {
                    sb.Append(',');
                }
                bFirst = false;
                WriteString(sb, member.Key);
                sb.Append(':');
                // A null member value is written as null, which reading then skips.
                WriteValue(sb, member.GetValue(value));
            }
            sb.Append('}');
        }
    }

    /// <summary>
    /// JSON has no NaN or infinity; those are written as null.
    /// </summary>
    private static void WriteNumber(StringBuilder sb, double value, string text)
    {
        // A float arrives widened to double, which keeps NaN and infinity. A NaN member is
        // therefore written as null and reads back as the member's default.
        sb.Append(double.IsNaN(value) || double.IsInfinity(value) ? "null" : text);
    }

    private static void WriteString(StringBuilder sb, string text)
    {
        sb.Append('"');
        foreach (char c in text)
        {
            switch (c)
            {
                case '"':
                    sb.Append("\\\"");
                    break;
                case '\\':
                    sb.Append("\\\\");
                    break;
                case '\n':
                    sb.Append("\\n");
                    break;
                case '\r':
                    sb.Append("\\r");
                    break;
                case '\t':
                    sb.Append("\\t");
                    break;
                case '\b':
                    sb.Append("\\b");
                    break;
                case '\f':
                    sb.Append("\\f");
                    break;
                default:
                    if (c < ' ')
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        sb.Append('"');
    }

    #endregion

    #region Members

    private static JsonMemberMap GetMemberMap(Type type)
    {
        // The whole lookup and build runs under the lock, so each type's map is built once even
        // when several threads ask at the same time. Maps are never removed.
        lock (_Lock)
        {
            JsonMemberMap map;
            if (!_MemberMapDic.TryGetValue(type, out map))
            {
                map = BuildMemberMap(type);
                _MemberMapDic.Add(type, map);
            }
            return map;
        }
    }

    private static JsonMemberMap BuildMemberMap(Type type)
    {
        // Base classes first, so inherited members come first and a derived member with the same
        // key replaces the inherited one.
        List<Type> typeChain = new List<Type>();
        // E.g. for C : B : A the chain ends as [A, B, C]; object is left out.
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            typeChain.Insert(0, t);
        }

        // DeclaredOnly lists each member only on the type that declares it, so walking the chain
        // sees every public member once. Non-public fields are never seen, so [JsonTarget] on a
        // private field neither maps it nor switches the mode.
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        bool bTargetsOnly = false;
        // The mode is decided for the whole chain before any member is added, so one [JsonTarget]
        // on any level restricts every level, including levels that use no attribute.
        foreach (Type t in typeChain)
        {
            if (t.IsDefined(typeof(JsonTargetAttribute), false))
            {
                bTargetsOnly = true;
            }
            foreach (FieldInfo field in t.GetFields(flags))
            {
                if (field.IsDefined(typeof(JsonTargetAttribute), false))
                {
                    bTargetsOnly = true;
                }
            }
        }

        JsonMemberMap map = new JsonMemberMap();
        foreach (Type t in typeChain)
        {
            foreach (FieldInfo field in t.GetFields(flags))
            {
                // readonly fields are skipped in both modes, so they are neither read nor written.
                if (field.IsInitOnly)
                {
                    continue;
                }
                string key = field.Name;
                if (bTargetsOnly)
                {
                    JsonTargetAttribute attribute = field.GetCustomAttribute<JsonTargetAttribute>(false);
                    if (attribute == null)
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(attribute.Name))
                    {
                        key = attribute.Name;
                    }
                }
                AddMember(map, new JsonMember { Key = key, Field = field });
            }
            // In targets-only mode properties are never mapped.
            if (bTargetsOnly)
            {
                continue;
            }
            foreach (PropertyInfo property in t.GetProperties(flags))
            {
                // Called without arguments, these methods return only public accessors, so a
                // property with a private getter or setter is left out. Indexers are left out too.
                if (property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                {
                    AddMember(map, new JsonMember { Key = property.Name, Property = property });
                }
            }
        }
        return map;
    }

    private static void AddMember(JsonMemberMap map, JsonMember member)
    {
        JsonMember oldMember;
        if (map.MemberDic.TryGetValue(member.Key, out oldMember))
        {
            // The replaced member leaves its old place and the new one goes to the end. E.g.
            // A{id,name} with B redeclaring id writes name before id. A [JsonTarget] name equal to
            // another mapped key also replaces that member.
            map.MemberList.Remove(oldMember);
        }
        map.MemberDic[member.Key] = member;
        map.MemberList.Add(member);
    }

    #endregion
}
