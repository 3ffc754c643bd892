// Replacement for the JSONObject plug-in (global JSONObject class): the members the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// A JSON value. OBJECT keeps its values in list and their names in keys (same order); ARRAY
/// keeps list only. Numbers written as integers keep i exact (useInt true, n = i); others keep
/// n (float) and i = (long)n. Create(string) parses standard JSON and gives a NULL object for
/// malformed text. Adding a field to a non-object makes it an object, adding an element to a
/// non-array makes it an array. ToString() prints compact JSON, ToString(true) indents with tabs.
/// </summary>
public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public float n;
    public bool useInt;
    public long i;
    public bool b;

    public bool IsNull { get { return type == Type.NULL; } }
    public bool IsArray { get { return type == Type.ARRAY; } }
    public bool IsObject { get { return type == Type.OBJECT; } }
    public bool IsString { get { return type == Type.STRING; } }
    public bool IsNumber { get { return type == Type.NUMBER; } }
    public bool IsBool { get { return type == Type.BOOL; } }

    /// <summary>Number of fields or elements; 0 for other values.</summary>
    public int Count { get { return list == null ? 0 : list.Count; } }

    public static JSONObject obj { get { return new JSONObject(Type.OBJECT); } }
    public static JSONObject arr { get { return new JSONObject(Type.ARRAY); } }

    public JSONObject()
    {
    }

    public JSONObject(Type t)
    {
        SetType(t);
    }

    /// <summary>Parses text like Create(string); the depth arguments are accepted but not applied.</summary>
    public JSONObject(string text, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        JSONObject parsed;
        if (TryParse(text, out parsed))
        {
            Absorb(parsed);
        }
    }

    // --- creation ---

    public static JSONObject Create()
    {
        return new JSONObject();
    }

    /// <summary>
    /// Parses text (NULL object when malformed). The callers only pass maxDepth -2 (no limit),
    /// so the depth arguments are accepted and not applied; parsing is always strict JSON.
    /// </summary>
    public static JSONObject Create(string val, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        JSONObject parsed;
        return TryParse(val, out parsed) ? parsed : new JSONObject();
    }

    public static JSONObject Create(bool val)
    {
        JSONObject j = new JSONObject(Type.BOOL);
        j.b = val;
        return j;
    }

    public static JSONObject Create(float val)
    {
        JSONObject j = new JSONObject(Type.NUMBER);
        j.n = val;
        j.i = (long)val;
        j.useInt = false;
        return j;
    }

    public static JSONObject Create(long val)
    {
        JSONObject j = new JSONObject(Type.NUMBER);
        j.i = val;
        j.n = val;
        j.useInt = true;
        return j;
    }

    public static JSONObject Create(int val)
    {
        return Create((long)val);
    }

    /// <summary>A STRING value (a NULL one for a null string).</summary>
    public static JSONObject StringObject(string val)
    {
        if (val == null)
        {
            return new JSONObject();
        }
        JSONObject j = new JSONObject(Type.STRING);
        j.str = val;
        return j;
    }

    /// <summary>
    /// Parses on a background task, then calls back on the main thread (UnityEngine.PlayerLoop.Post)
    /// with (true, value), or (false, null) for malformed text.
    /// </summary>
    public static void AsyncCreate(string val, Action<bool, JSONObject> callback)
    {
        Task.Run(() => {
            JSONObject parsed;
            bool ok = TryParse(val, out parsed);
            UnityEngine.PlayerLoop.Post(() => callback(ok, ok ? parsed : null));
        });
    }

    // --- access ---

    /// <summary>The first field of that name, or null (also for non-objects).</summary>
    public JSONObject this[string key]
    {
        get { return GetField(key); }
        set { SetField(key, value); }
    }

    /// <summary>The element at index, or null when out of range.</summary>
    public JSONObject this[int index]
    {
        get { return list != null && index >= 0 && index < list.Count ? list[index] : null; }
    }

    public bool HasField(string key)
    {
        return IndexOfKey(key) >= 0;
    }

    public JSONObject GetField(string key)
    {
        int index = IndexOfKey(key);
        return index >= 0 ? list[index] : null;
    }

    private int IndexOfKey(string key)
    {
        if (type != Type.OBJECT || keys == null)
        {
            return -1;
        }
        return keys.IndexOf(key);
    }

    // --- building ---

    public void AddField(string key, JSONObject val)
    {
        MakeObject();
        keys.Add(key);
        list.Add(val ?? new JSONObject());
    }

    public void AddField(string key, string val)
    {
        AddField(key, StringObject(val));
    }

    public void AddField(string key, bool val)
    {
        AddField(key, Create(val));
    }

    public void AddField(string key, int val)
    {
        AddField(key, Create(val));
    }

    public void AddField(string key, long val)
    {
        AddField(key, Create(val));
    }

    public void AddField(string key, float val)
    {
        AddField(key, Create(val));
    }

    /// <summary>Replaces the first field of that name, or adds it.</summary>
    public void SetField(string key, JSONObject val)
    {
        int index = IndexOfKey(key);
        if (index >= 0)
        {
            // The field keeps its place in this stub; the plug-in removes the old field and adds
            // the new one at the end, so the key order after a replace differs.
            list[index] = val ?? new JSONObject();
        }
        else
        {
            AddField(key, val);
        }
    }

    public void Add(JSONObject val)
    {
        MakeArray();
        list.Add(val ?? new JSONObject());
    }

    public void Add(bool val)
    {
        Add(Create(val));
    }

    /// <summary>Back to an empty NULL value.</summary>
    private void Clear()
    {
        type = Type.NULL;
        list = null;
        keys = null;
        str = null;
        n = 0;
        i = 0;
        useInt = false;
        b = false;
    }

    private void SetType(Type t)
    {
        type = t;
        if (t == Type.OBJECT)
        {
            list = new List<JSONObject>();
            keys = new List<string>();
        }
        else if (t == Type.ARRAY)
        {
            list = new List<JSONObject>();
        }
    }

    private void MakeObject()
    {
        if (type == Type.OBJECT)
        {
            return;
        }
        // Elements of a former array are named by their index.
        List<JSONObject> items = type == Type.ARRAY ? list : null;
        Clear();
        SetType(Type.OBJECT);
        if (items != null)
        {
            for (int k = 0; k < items.Count; k++)
            {
                keys.Add(k.ToString(CultureInfo.InvariantCulture));
                list.Add(items[k]);
            }
        }
    }

    private void MakeArray()
    {
        if (type == Type.ARRAY)
        {
            return;
        }
        // Values of a former object are kept, without their names.
        List<JSONObject> items = type == Type.OBJECT ? list : null;
        Clear();
        SetType(Type.ARRAY);
        if (items != null)
        {
            list.AddRange(items);
        }
    }

    private void Absorb(JSONObject other)
    {
        type = other.type;
        list = other.list;
        keys = other.keys;
        str = other.str;
        n = other.n;
        i = other.i;
        useInt = other.useInt;
        b = other.b;
    }

    // --- casts ---

    public static explicit operator JSONObject(int val) { return Create(val); }
    public static explicit operator JSONObject(float val) { return Create(val); }
    public static explicit operator JSONObject(string val) { return StringObject(val); }
    public static explicit operator JSONObject(bool val) { return Create(val); }

    // Numbers read i when the value was an integer and n otherwise; a null object reads 0 / false.
    public static explicit operator int(JSONObject j) { return j == null ? 0 : j.useInt ? (int)j.i : (int)j.n; }
    public static explicit operator float(JSONObject j) { return j == null ? 0 : j.useInt ? j.i : j.n; }
    public static explicit operator string(JSONObject j) { return j == null ? null : j.str; }
    public static explicit operator bool(JSONObject j) { return j != null && j.b; }

    // --- printing ---

    public override string ToString()
    {
        return ToString(false);
    }

    public string ToString(bool pretty)
    {
        StringBuilder sb = new StringBuilder();
        Write(sb, pretty, 0);
        return sb.ToString();
    }

    private void Write(StringBuilder sb, bool pretty, int depth)
    {
        switch (type)
        {
            case Type.STRING:
                WriteString(sb, str ?? string.Empty);
                break;
            case Type.NUMBER:
                sb.Append(useInt ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture));
                break;
            case Type.BOOL:
                sb.Append(b ? "true" : "false");
                break;
            case Type.OBJECT:
            case Type.ARRAY:
                bool bObject = type == Type.OBJECT;
                sb.Append(bObject ? '{' : '[');
                int count = Count;
                for (int k = 0; k < count; k++)
                {
                    if (k > 0)
                    {
                        sb.Append(',');
                    }
                    if (pretty)
                    {
                        sb.Append('\n').Append('\t', depth + 1);
                    }
                    if (bObject)
                    {
                        WriteString(sb, keys[k]);
                        sb.Append(':');
                    }
                    list[k].Write(sb, pretty, depth + 1);
                }
                if (pretty && count > 0)
                {
                    sb.Append('\n').Append('\t', depth);
                }
                sb.Append(bObject ? '}' : ']');
                break;
            default:
                sb.Append("null");
                break;
        }
    }

    private static void WriteString(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ')
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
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

    // --- parsing ---

    private static bool TryParse(string text, out JSONObject result)
    {
        result = null;
        if (text == null)
        {
            return false;
        }
        Parser parser = new Parser(text);
        parser.SkipSpace();
        if (!parser.ReadValue(out result))
        {
            result = null;
            return false;
        }
        parser.SkipSpace();
        if (!parser.AtEnd)
        {
            result = null;
            return false;
        }
        return true;
    }

    private class Parser
    {
        private readonly string _Text;
        private int _Pos;

        public Parser(string text)
        {
            _Text = text;
        }

        public bool AtEnd { get { return _Pos >= _Text.Length; } }

        public void SkipSpace()
        {
            while (_Pos < _Text.Length)
            {
                char c = _Text[_Pos];
                if (c != ' ' && c != '\t' && c != '\n' && c != '\r')
                {
                    return;
                }
                _Pos++;
            }
        }

        public bool ReadValue(out JSONObject value)
        {
            value = null;
            if (AtEnd)
            {
                return false;
            }
            char c = _Text[_Pos];
            switch (c)
            {
                case '{': return ReadObject(out value);
                case '[': return ReadArray(out value);
                case '"':
                    string s;
                    if (!ReadString(out s))
                    {
                        return false;
                    }
                    value = StringObject(s);
                    return true;
                case 't':
                    if (!ReadWord("true")) return false;
                    value = Create(true);
                    return true;
                case 'f':
                    if (!ReadWord("false")) return false;
                    value = Create(false);
                    return true;
                case 'n':
                    if (!ReadWord("null")) return false;
                    value = new JSONObject();
                    return true;
                default:
                    return ReadNumber(out value);
            }
        }

        private bool ReadWord(string word)
        {
            if (string.CompareOrdinal(_Text, _Pos, word, 0, word.Length) != 0)
            {
                return false;
            }
            _Pos += word.Length;
            return true;
        }

        private bool ReadObject(out JSONObject value)
        {
            value = new JSONObject(Type.OBJECT);
            _Pos++;
            SkipSpace();
            if (!AtEnd && _Text[_Pos] == '}')
            {
                _Pos++;
                return true;
            }
            while (true)
            {
                SkipSpace();
                string key;
                if (AtEnd || _Text[_Pos] != '"' || !ReadString(out key))
                {
                    return false;
                }
                SkipSpace();
                if (AtEnd || _Text[_Pos] != ':')
                {
                    return false;
                }
                _Pos++;
                SkipSpace();
                JSONObject item;
                if (!ReadValue(out item))
                {
                    return false;
                }
                value.keys.Add(key);
                value.list.Add(item);
                SkipSpace();
                if (AtEnd)
                {
                    return false;
                }
                char c = _Text[_Pos++];
                if (c == '}')
                {
                    return true;
                }
                if (c != ',')
                {
                    return false;
                }
            }
        }

        private bool ReadArray(out JSONObject value)
        {
            value = new JSONObject(Type.ARRAY);
            _Pos++;
            SkipSpace();
            if (!AtEnd && _Text[_Pos] == ']')
            {
                _Pos++;
                return true;
            }
            while (true)
            {
                SkipSpace();
                JSONObject item;
                if (!ReadValue(out item))
                {
                    return false;
                }
                value.list.Add(item);
                SkipSpace();
                if (AtEnd)
                {
                    return false;
                }
                char c = _Text[_Pos++];
                if (c == ']')
                {
                    return true;
                }
                if (c != ',')
                {
                    return false;
                }
            }
        }

        private bool ReadString(out string value)
        {
            value = null;
            _Pos++;
            StringBuilder sb = new StringBuilder();
            while (_Pos < _Text.Length)
            {
                char c = _Text[_Pos++];
                if (c == '"')
                {
                    value = sb.ToString();
                    return true;
                }
                if (c < ' ')
                {
                    return false;
                }
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (AtEnd)
                {
                    return false;
                }
                char e = _Text[_Pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (_Pos + 4 > _Text.Length ||
                            !int.TryParse(_Text.AsSpan(_Pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                        {
                            return false;
                        }
                        sb.Append((char)code);
                        _Pos += 4;
                        break;
                    default:
                        return false;
                }
            }
            return false;
        }

        // -?(0|[1-9][0-9]*)(.[0-9]+)?([eE][+-]?[0-9]+)?
        private bool ReadNumber(out JSONObject value)
        {
            value = null;
            int start = _Pos;
            bool bInteger = true;
            if (Peek() == '-')
            {
                _Pos++;
            }
            if (Peek() == '0')
            {
                _Pos++;
            }
            else if (!SkipDigits())
            {
                return false;
            }
            if (Peek() == '.')
            {
                bInteger = false;
                _Pos++;
                if (!SkipDigits())
                {
                    return false;
                }
            }
            if (Peek() == 'e' || Peek() == 'E')
            {
                bInteger = false;
                _Pos++;
                if (Peek() == '+' || Peek() == '-')
                {
                    _Pos++;
                }
                if (!SkipDigits())
                {
                    return false;
                }
            }
            string token = _Text.Substring(start, _Pos - start);
            long whole;
            if (bInteger && long.TryParse(token, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
            {
                value = Create(whole);
                return true;
            }
            // Also integers too big for a long.
            double d = double.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture);
            value = Create((float)d);
            return true;
        }

        private char Peek()
        {
            return _Pos < _Text.Length ? _Text[_Pos] : '\0';
        }

        private bool SkipDigits()
        {
            int start = _Pos;
            while (_Pos < _Text.Length && _Text[_Pos] >= '0' && _Text[_Pos] <= '9')
            {
                _Pos++;
            }
            return _Pos > start;
        }
    }
}
