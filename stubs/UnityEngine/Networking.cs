// Stands in for the engine's web and JSON helpers: WWWForm, WWW (a real HTTP POST, done at once) and
// JsonUtility (public and [SerializeField] fields, as the engine serializes them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Sends form fields as a URL-encoded POST and maps JSON onto public and [SerializeField]
    /// fields. WWW keeps the reply body in text and an HTTP or transport failure in error.
    /// JsonUtility reads and writes through the same field list. Absent values become empty
    /// strings, empty lists or new nested objects, and nesting is cut off beyond ten levels.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        }
    }

    // The POST is made in the constructor, so the request is already done when a coroutine yields it.
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public string text = "";
        public string error;

        public WWW(string url, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
                using (HttpResponseMessage response = client.Send(request))
                using (var reader = new StreamReader(response.Content.ReadAsStream()))
                {
                    text = reader.ReadToEnd();
                    if (!response.IsSuccessStatusCode)
                        error = "HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetType().Name + ": " + e.Message;
            }
        }

        public override bool keepWaiting { get { return false; } }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }

    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly JsonWriterOptions writerOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // The object is made without its constructor; fields missing from the text keep the engine's defaults.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default(T);
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                object obj = NewObject(typeof(T), 0);
                Fill(obj, doc.RootElement, 0);
                return (T)obj;
            }
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, writerOptions))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        // Public or [SerializeField] instance fields, not readonly or [NonSerialized], of a type the engine serializes.
        static List<FieldInfo> Fields(Type t)
        {
            var list = new List<FieldInfo>();
            for (; t != null && t != typeof(object); t = t.BaseType)
                list.InsertRange(0, Array.FindAll(
                    t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly
                        && !f.IsDefined(typeof(NonSerializedAttribute)) && Supported(f.FieldType)));
            return list;
        }

        static bool Supported(Type t)
        {
            if (t == typeof(string) || t.IsEnum || (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr))) return true;
            Type e = ElementType(t);
            if (e != null) return ElementType(e) == null && Supported(e);
            // [Serializable] classes and structs of the game (not the runtime's own types)
            return !t.IsAbstract && !t.ContainsGenericParameters && t.IsDefined(typeof(SerializableAttribute), false)
                && !(t.Namespace ?? "").StartsWith("System");
        }

        // Element type of T[] or List<T>, else null.
        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static object NewObject(Type t, int depth)
        {
            object obj = RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in Fields(t))
            {
                object v = DefaultValue(f.FieldType, depth + 1);
                if (v != null) f.SetValue(obj, v);
            }
            return obj;
        }

        // "" for strings, empty lists and arrays, a new instance for nested classes (down to MaxDepth).
        static object DefaultValue(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (ElementType(t) != null) return Activator.CreateInstance(t);
            if (t.IsValueType && (t.IsPrimitive || t.IsEnum || depth > MaxDepth)) return Activator.CreateInstance(t);
            return depth <= MaxDepth ? NewObject(t, depth) : null;
        }

        static void Fill(object obj, JsonElement json, int depth)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (json.TryGetProperty(f.Name, out JsonElement v) && TryRead(v, f.FieldType, depth + 1, out object value))
                    f.SetValue(obj, value);
        }

        // A value of the wrong kind is left out (the field keeps its default).
        static bool TryRead(JsonElement e, Type t, int depth, out object value)
        {
            value = null;
            JsonValueKind k = e.ValueKind;
            if (t == typeof(string))
            {
                if (k == JsonValueKind.String) value = e.GetString();
                else if (k == JsonValueKind.Number || k == JsonValueKind.True || k == JsonValueKind.False) value = e.GetRawText();
                return value != null;
            }
            if (t == typeof(bool))
            {
                if (k == JsonValueKind.True || k == JsonValueKind.False) value = k == JsonValueKind.True;
                else if (k == JsonValueKind.Number) value = e.GetDouble() != 0;
                return value != null;
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                if (k != JsonValueKind.Number) return false;
                Type nt = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
                object n = e.TryGetInt64(out long l) && nt != typeof(float) && nt != typeof(double) ? l : (object)e.GetDouble();
                try
                {
                    value = Convert.ChangeType(n, nt, CultureInfo.InvariantCulture);
                }
                catch (OverflowException)
                {
                    return false;
                }
                if (t.IsEnum) value = Enum.ToObject(t, value);
                return true;
            }
            Type et = ElementType(t);
            if (et != null)
            {
                if (k != JsonValueKind.Array) return false;
                var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement x in e.EnumerateArray())
                    items.Add(TryRead(x, et, depth, out object item) ? item : DefaultValue(et, depth));
                if (t.IsArray)
                {
                    Array array = Array.CreateInstance(et, items.Count);
                    items.CopyTo(array, 0);
                    value = array;
                }
                else value = items;
                return true;
            }
            if (k != JsonValueKind.Object || depth > MaxDepth) return false;
            value = NewObject(t, depth);
            Fill(value, e, depth);
            return true;
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            Type et = ElementType(t);
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t.IsPrimitive || t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (et != null)
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (object x in (IEnumerable)v) WriteValue(w, x, et, depth);
                w.WriteEndArray();
            }
            else if (depth > MaxDepth)
            {
                w.WriteStartObject();
                w.WriteEndObject();
            }
            else WriteObject(w, v ?? NewObject(t, depth), depth);
        }
    }
}
