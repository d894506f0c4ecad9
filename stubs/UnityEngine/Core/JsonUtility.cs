// Stand-in for UnityEngine's JsonUtility (engine not rebuilt): Unity's rule, public (or [SerializeField]) instance fields only
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        /// <summary>
        /// prettyPrint is ignored, so the output is always compact, while Unity indents the text
        /// when it is true.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj);
            return sb.ToString();
        }

        // Throws on text that is not a JSON object; fields missing from the text keep the constructor's values.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default(T);
            // A MonoBehaviour or ScriptableObject type is built with Activator here, while Unity
            // throws an ArgumentException for such types.
            using (JsonDocument doc = ParseDocument(json))
                return (T)ReadObject(doc.RootElement, typeof(T));
        }

        static JsonDocument ParseDocument(string json)
        {
            try
            {
                JsonDocument doc = JsonDocument.Parse(json);
                if (doc.RootElement.ValueKind == JsonValueKind.Object) return doc;
                doc.Dispose();
            }
            catch (JsonException) { }
            throw new ArgumentException("JSON parse error: Invalid value.");
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            // GetFields does not return private fields declared in base classes, so an inherited
            // private [SerializeField] field is neither written nor read here, unlike Unity.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (Supported(f.FieldType)) yield return f;
            }
        }

        static bool Supported(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t.IsArray) return t.GetArrayRank() == 1 && Supported(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Supported(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        static void WriteObject(StringBuilder sb, object obj)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) { if (v == null) sb.Append("\"\""); else WriteString(sb, (string)v); }
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t == typeof(float)) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(char)) sb.Append((int)(char)v);
            else if (t.IsEnum) sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (v is IList list)
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    WriteValue(sb, list[i], element);
                }
                sb.Append(']');
            }
            else if (v == null && (t.IsArray || t.IsGenericType)) sb.Append("[]");
            else WriteObject(sb, v ?? Activator.CreateInstance(t, true));
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        static object ReadObject(JsonElement e, Type type)
        {
            object obj = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Fields(type))
                if (e.TryGetProperty(f.Name, out JsonElement value))
                {
                    object v;
                    if (TryRead(value, f.FieldType, out v)) f.SetValue(obj, v);
                }
            return obj;
        }

        static bool TryRead(JsonElement e, Type t, out object v)
        {
            v = null;
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    if (t != typeof(string)) return false;
                    v = e.GetString();
                    return true;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    if (t != typeof(bool)) return false;
                    v = e.GetBoolean();
                    return true;
                case JsonValueKind.Number:
                    if (t == typeof(float)) { v = (float)e.GetDouble(); return true; }
                    if (t == typeof(double)) { v = e.GetDouble(); return true; }
                    if (t.IsEnum) { v = Enum.ToObject(t, e.GetInt64()); return true; }
                    if (t.IsPrimitive && t != typeof(bool))
                    {
                        v = Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
                        return true;
                    }
                    return false;
                case JsonValueKind.Array:
                    Type element = t.IsArray ? t.GetElementType()
                        : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
                    if (element == null) return false;
                    List<object> items = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                        items.Add(TryRead(item, element, out object iv) ? iv : (element.IsValueType ? Activator.CreateInstance(element) : null));
                    if (t.IsArray)
                    {
                        Array a = Array.CreateInstance(element, items.Count);
                        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                        v = a;
                    }
                    else
                    {
                        IList list = (IList)Activator.CreateInstance(t);
                        foreach (object item in items) list.Add(item);
                        v = list;
                    }
                    return true;
                case JsonValueKind.Object:
                    if (t.IsPrimitive || t == typeof(string) || t.IsArray) return false;
                    v = ReadObject(e, t);
                    return true;
                default:
                    return false;
            }
        }
    }
}
