// Part of the engine stand-in: UnityEngine.JsonUtility, Unity's JSON serializer (serializable fields only) over a small reader/writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10; // Unity's serialization depth limit for nested classes

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object root = Parse(json);
            if (!(root is Dictionary<string, object> map)) throw new ArgumentException("JSON must represent an object type.");
            object target = Activator.CreateInstance(type, true);
            return Fill(target, map, 0);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (objectToOverwrite.GetType().IsValueType) throw new ArgumentException("Cannot overwrite a value type; box it in a class.");
            if (!(Parse(json) is Dictionary<string, object> map)) throw new ArgumentException("JSON must represent an object type.");
            Fill(objectToOverwrite, map, 0);
        }

        // ---- which fields and types Unity serializes ----
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
            {
                if (typeof(Object).IsAssignableFrom(t) && c.Assembly == typeof(Object).Assembly && c.Namespace == "UnityEngine"
                    && (c == typeof(Object) || c == typeof(Component) || c == typeof(Behaviour) || c == typeof(MonoBehaviour))) break;
                chain.Insert(0, c);
            }
            foreach (Type c in chain)
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsSerializableType(f.FieldType, true)) continue;
                    yield return f;
                }
        }
        static bool IsPrimitive(Type t) => t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(decimal);
        static Type ElementType(Type t) =>
            t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (IsPrimitive(t) || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = ElementType(t);
            if (e != null) return allowCollection && IsSerializableType(e, false);
            if (t.IsGenericTypeDefinition || t.IsInterface || t.IsAbstract || t == typeof(object) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsGenericType && typeof(IDictionary).IsAssignableFrom(t)) return false;
            return t.IsSerializable || t.IsDefined(typeof(SerializableAttribute), false);
        }

        // ---- writing ----
        static void Indent(StringBuilder sb, bool pretty, int level) { if (pretty) sb.Append('\n').Append(' ', level * 4); }

        static void WriteObject(StringBuilder sb, object obj, bool pretty, int level, int depth)
        {
            sb.Append('{');
            bool first = true;
            if (depth <= MaxDepth)
                foreach (FieldInfo f in Fields(obj.GetType()))
                {
                    object v = f.GetValue(obj);
                    if (depth == MaxDepth && !IsPrimitive(f.FieldType)) continue;
                    if (!first) sb.Append(',');
                    first = false;
                    Indent(sb, pretty, level + 1);
                    WriteString(sb, f.Name);
                    sb.Append(pretty ? ": " : ":");
                    WriteValue(sb, v, f.FieldType, pretty, level + 1, depth + 1);
                }
            if (!first) Indent(sb, pretty, level);
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t, bool pretty, int level, int depth)
        {
            if (t == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t == typeof(float)) { sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(double)) { sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(char)) { sb.Append((int)(char)v); return; }
            if (t.IsEnum) { sb.Append(System.Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (IsPrimitive(t)) { sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (typeof(Object).IsAssignableFrom(t))
            {
                sb.Append("{\"instanceID\":").Append(v is Object o && o != null ? o.GetInstanceID() : 0).Append('}');
                return;
            }
            Type e = ElementType(t);
            if (e != null)
            {
                sb.Append('[');
                int n = 0;
                if (v != null)
                    foreach (object item in (IEnumerable)v)
                    {
                        if (n++ > 0) sb.Append(',');
                        Indent(sb, pretty, level + 1);
                        WriteValue(sb, item, e, pretty, level + 1, depth);
                    }
                if (n > 0) Indent(sb, pretty, level);
                sb.Append(']');
                return;
            }
            WriteObject(sb, v ?? Activator.CreateInstance(t, true), pretty, level, depth); // null classes serialize as defaults
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
                }
            sb.Append('"');
        }

        // ---- reading: JSON into Dictionary / List / string / JsonNumber / bool / null ----
        sealed class JsonNumber { public string raw; }

        static object Fill(object target, Dictionary<string, object> map, int depth)
        {
            if (depth > MaxDepth) return target;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!map.TryGetValue(f.Name, out object jv)) continue;
                if (ReadInto(jv, f.FieldType, f.GetValue(target), depth + 1, out object value)) f.SetValue(target, value);
            }
            return target;
        }

        static bool ReadInto(object jv, Type t, object existing, int depth, out object value)
        {
            value = null;
            try
            {
                if (t == typeof(string)) { if (jv is string s) { value = s; return true; } return false; }
                if (t == typeof(bool)) { if (jv is bool b) { value = b; return true; } return false; }
                if (IsPrimitive(t))
                {
                    if (!(jv is JsonNumber num)) return false;
                    if (t.IsEnum) { value = Enum.ToObject(t, long.Parse(num.raw, CultureInfo.InvariantCulture)); return true; }
                    if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
                    { value = System.Convert.ChangeType(double.Parse(num.raw, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture); return true; }
                    if (t == typeof(char)) { value = (char)int.Parse(num.raw, CultureInfo.InvariantCulture); return true; }
                    decimal d = decimal.Parse(num.raw, NumberStyles.Float, CultureInfo.InvariantCulture);
                    value = System.Convert.ChangeType(decimal.Truncate(d), t, CultureInfo.InvariantCulture);
                    return true;
                }
                if (typeof(Object).IsAssignableFrom(t)) return false; // object references are not restored
                Type e = ElementType(t);
                if (e != null)
                {
                    if (!(jv is List<object> items)) return false;
                    IList list = t.IsArray ? Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++)
                    {
                        bool ok = ReadInto(items[i], e, null, depth, out object item);
                        if (!ok) item = e.IsValueType ? Activator.CreateInstance(e) : e == typeof(string) ? "" : IsPrimitive(e) || typeof(Object).IsAssignableFrom(e) ? null : Activator.CreateInstance(e, true);
                        if (t.IsArray) list[i] = item; else list.Add(item);
                    }
                    value = list;
                    return true;
                }
                if (!(jv is Dictionary<string, object> map)) return false;
                value = Fill(existing ?? Activator.CreateInstance(t, true), map, depth);
                return true;
            }
            catch (FormatException) { return false; }
            catch (OverflowException) { return false; }
        }

        static object Parse(string json)
        {
            int i = 0;
            object v = ReadValue(json, ref i);
            SkipWs(json, ref i);
            if (i < json.Length) throw Error("The document root must not follow by other values.", i);
            return v;
        }
        static ArgumentException Error(string what, int at) => new ArgumentException("JSON parse error: " + what + " (at " + at + ")");
        static void SkipWs(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static object ReadValue(string s, ref int i)
        {
            SkipWs(s, ref i);
            if (i >= s.Length) throw Error("The document is empty.", i);
            char c = s[i];
            if (c == '{')
            {
                var map = new Dictionary<string, object>();
                i++; SkipWs(s, ref i);
                if (i < s.Length && s[i] == '}') { i++; return map; }
                while (true)
                {
                    SkipWs(s, ref i);
                    if (i >= s.Length || s[i] != '"') throw Error("Missing a name for object member.", i);
                    string key = ReadString(s, ref i);
                    SkipWs(s, ref i);
                    if (i >= s.Length || s[i] != ':') throw Error("Missing a colon after a name of object member.", i);
                    i++;
                    map[key] = ReadValue(s, ref i);
                    SkipWs(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    if (i < s.Length && s[i] == '}') { i++; return map; }
                    throw Error("Missing a comma or '}' after an object member.", i);
                }
            }
            if (c == '[')
            {
                var list = new List<object>();
                i++; SkipWs(s, ref i);
                if (i < s.Length && s[i] == ']') { i++; return list; }
                while (true)
                {
                    list.Add(ReadValue(s, ref i));
                    SkipWs(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    if (i < s.Length && s[i] == ']') { i++; return list; }
                    throw Error("Missing a comma or ']' after an array element.", i);
                }
            }
            if (c == '"') return ReadString(s, ref i);
            if (Match(s, ref i, "true")) return true;
            if (Match(s, ref i, "false")) return false;
            if (Match(s, ref i, "null")) return null;
            int start = i;
            while (i < s.Length && (char.IsDigit(s[i]) || "+-.eE".IndexOf(s[i]) >= 0)) i++;
            if (i == start) throw Error("Invalid value.", i);
            return new JsonNumber { raw = s.Substring(start, i - start) };
        }
        static bool Match(string s, ref int i, string word)
        {
            if (string.CompareOrdinal(s, i, word, 0, word.Length) != 0) return false;
            i += word.Length;
            return true;
        }
        static string ReadString(string s, ref int i)
        {
            var sb = new StringBuilder();
            i++; // opening quote
            while (i < s.Length)
            {
                char c = s[i++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (i >= s.Length) break;
                char e = s[i++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (i + 4 > s.Length) throw Error("Incorrect hex digit after \\u escape in string.", i);
                        sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
                    default: sb.Append(e); break;
                }
            }
            throw Error("Missing a closing quotation mark in string.", i);
        }
    }
}
