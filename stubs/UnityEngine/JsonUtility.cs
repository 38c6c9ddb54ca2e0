// Stand-in for UnityEngine's JsonUtility (engine stand-in): Unity's serializer rules over fields, by hand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's serializer rules: public and [SerializeField] instance fields (not readonly or [NonSerialized]) of
    /// primitives, strings, enums (as numbers), arrays/List&lt;T&gt;, [Serializable] classes/structs and engine
    /// value types. Properties, dictionaries, delegates, nullables, DateTime and Object references are skipped.
    /// Null nested objects are written as default instances, null strings as "", null lists as [].
    /// </summary>
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            var ms = new MemoryStream();
            var opts = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var w = new Utf8JsonWriter(ms, opts)) WriteObject(w, obj, obj.GetType(), 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object target = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
            if (string.IsNullOrWhiteSpace(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                Populate(doc.RootElement, objectToOverwrite, 0);
            }
        }

        // Fields of the type and its bases (down to the engine's own base classes), base first.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !(t.Namespace == "UnityEngine" && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
                chain.Insert(0, t);
            bool engineStruct = type.IsValueType && type.Namespace == "UnityEngine";
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.Name.Contains("<")
                        && (f.IsPublic || engineStruct || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
                        yield return f;
        }

        static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        static bool Leaf(Type t) => t.IsPrimitive || t == typeof(string) || t.IsEnum;
        static bool Composite(Type t) => !Leaf(t) && Element(t) == null && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
            && (t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine"));
        static bool Serializable(Type t)
        {
            Type e = Element(t);
            return e != null ? Element(e) == null && (Leaf(e) || Composite(e)) : Leaf(t) || Composite(t);
        }
        static object New(Type t) => t == typeof(string) ? string.Empty : Activator.CreateInstance(t, true);

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
            {
                if (obj == null) obj = New(type);
                foreach (FieldInfo f in Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            Type e = Element(t);
            if (e != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (object item in (IEnumerable)v) WriteValue(w, item, e, depth);
                w.WriteEndArray();
            }
            else if (t == typeof(string)) w.WriteStringValue((string)v ?? string.Empty);
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (Leaf(t)) w.WriteNumberValue(Convert.ToInt64(t == typeof(char) ? (int)(char)v : v, CultureInfo.InvariantCulture));
            else WriteObject(w, v, t, depth);
        }

        static void Populate(JsonElement e, object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                JsonElement v;
                object r;
                if (e.TryGetProperty(f.Name, out v) && TryRead(v, f.FieldType, f.GetValue(target), depth + 1, out r)) f.SetValue(target, r);
            }
        }

        // Values of the wrong JSON kind are ignored (the field keeps its value), as Unity does.
        static bool TryRead(JsonElement v, Type t, object current, int depth, out object r)
        {
            r = null;
            JsonValueKind k = v.ValueKind;
            Type el = Element(t);
            try
            {
                if (el != null)
                {
                    if (k != JsonValueKind.Array) return false;
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(el));
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        object o;
                        list.Add(TryRead(item, el, null, depth, out o) ? o : New(el));
                    }
                    if (!t.IsArray) { r = list; return true; }
                    Array a = Array.CreateInstance(el, list.Count);
                    list.CopyTo(a, 0);
                    r = a;
                    return true;
                }
                if (t == typeof(string)) { if (k == JsonValueKind.String) r = v.GetString(); return r != null; }
                if (t == typeof(bool)) { if (k == JsonValueKind.True || k == JsonValueKind.False) r = v.GetBoolean(); return r != null; }
                if (Leaf(t))
                {
                    if (k != JsonValueKind.Number) return false;
                    if (t == typeof(float)) r = (float)v.GetDouble();
                    else if (t == typeof(double)) r = v.GetDouble();
                    else if (t == typeof(ulong)) r = v.GetUInt64();
                    else
                    {
                        long l;
                        if (!v.TryGetInt64(out l)) l = (long)v.GetDouble();
                        r = t.IsEnum ? Enum.ToObject(t, l) : t == typeof(char) ? (object)(char)l : Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                    }
                    return true;
                }
                if (k != JsonValueKind.Object || depth > MaxDepth) return false;
                r = current ?? New(t);
                Populate(v, r, depth);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
            {
                return false;
            }
        }
    }
}
