// Stand-in for Boomlagoon JSON (namespace Boomlagoon.JSON): a real JSON reader and writer over
// System.Text.Json, with the members the game calls. Written for this project, not the plug-in's code.
//
// Reading a key, as the game's callers expect (they test GetArray/GetObject for null and the strings
// with IsNullOrEmpty, and read server numbers that a php page may send as text):
//   GetString: a string as is; a number or a boolean as its JSON text; missing, null, object or array: null.
//   GetNumber: a number; a string holding a number ("12", " 3.5 "); anything else or missing: 0.
//   GetObject / GetArray / GetValue: the value of that kind, else null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

    public class JSONValue
    {
        public JSONValueType Type { get; private set; }
        public string Str { get; set; }
        public double Number { get; set; }
        public JSONObject Obj { get; set; }
        public JSONArray Array { get; set; }
        public bool Boolean { get; set; }

        public JSONValue(JSONValueType type) { Type = type; }
        public JSONValue(string str) { if (str == null) Type = JSONValueType.Null; else { Type = JSONValueType.String; Str = str; } }
        public JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
        public JSONValue(JSONObject obj) { if (obj == null) Type = JSONValueType.Null; else { Type = JSONValueType.Object; Obj = obj; } }
        public JSONValue(JSONArray array) { if (array == null) Type = JSONValueType.Null; else { Type = JSONValueType.Array; Array = array; } }
        public JSONValue(bool boolean) { Type = JSONValueType.Boolean; Boolean = boolean; }

        public static implicit operator JSONValue(string str) { return new JSONValue(str); }
        public static implicit operator JSONValue(JSONObject obj) { return new JSONValue(obj); }

        /// <summary>The value written as JSON text.</summary>
        public override string ToString() { return Json.Write(w => Json.WriteValue(w, this)); }
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        readonly List<JSONValue> _values = new List<JSONValue>();

        public JSONArray() { }

        public void Add(JSONValue value) { _values.Add(value ?? new JSONValue(JSONValueType.Null)); }
        public int Length { get { return _values.Count; } }
        public JSONValue this[int index] { get { return _values[index]; } }

        /// <summary>The array in the text, or null if the text is not a JSON array.</summary>
        public static JSONArray Parse(string text)
        {
            var value = Json.Read(text);
            return value != null && value.Type == JSONValueType.Array ? value.Array : null;
        }

        public override string ToString() { return Json.Write(w => Json.WriteArray(w, this)); }
        public IEnumerator<JSONValue> GetEnumerator() { return _values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        readonly OrderedDictionary<string, JSONValue> _values = new OrderedDictionary<string, JSONValue>();

        public JSONObject() { }

        /// <summary>The object in the text, or null if the text is not a JSON object.</summary>
        public static JSONObject Parse(string text)
        {
            var value = Json.Read(text);
            return value != null && value.Type == JSONValueType.Object ? value.Obj : null;
        }

        public bool ContainsKey(string key) { return key != null && _values.ContainsKey(key); }
        public JSONValue GetValue(string key) { return key != null && _values.TryGetValue(key, out var v) ? v : null; }

        public string GetString(string key)
        {
            var v = GetValue(key);
            if (v == null) return null;
            switch (v.Type)
            {
                case JSONValueType.String: return v.Str;
                case JSONValueType.Number:
                case JSONValueType.Boolean: return v.ToString();
                default: return null;
            }
        }

        public double GetNumber(string key)
        {
            var v = GetValue(key);
            if (v == null) return 0;
            if (v.Type == JSONValueType.Number) return v.Number;
            if (v.Type == JSONValueType.String && double.TryParse(v.Str, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
            return 0;
        }

        public JSONObject GetObject(string key) { var v = GetValue(key); return v != null && v.Type == JSONValueType.Object ? v.Obj : null; }
        public JSONArray GetArray(string key) { var v = GetValue(key); return v != null && v.Type == JSONValueType.Array ? v.Array : null; }

        /// <summary>Sets the key to the value (a later Add of the same key replaces it, keeping its place).</summary>
        public void Add(string key, JSONValue value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            _values[key] = value ?? new JSONValue(JSONValueType.Null);
        }
        public void Add(string key, string value) { Add(key, new JSONValue(value)); }
        public void Add(string key, double value) { Add(key, new JSONValue(value)); }
        public void Add(string key, JSONArray value) { Add(key, new JSONValue(value)); }

        public override string ToString() { return Json.Write(w => Json.WriteObject(w, this)); }
        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() { return _values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Conversion between the framework's JSON reader/writer and the JSONValue tree.</summary>
    internal static class Json
    {
        static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        internal static JSONValue Read(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            try
            {
                using (var doc = JsonDocument.Parse(text.TrimStart('\uFEFF'))) return From(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static JSONValue From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONObject();
                    foreach (var p in e.EnumerateObject()) obj.Add(p.Name, From(p.Value));
                    return new JSONValue(obj);
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (var item in e.EnumerateArray()) array.Add(From(item));
                    return new JSONValue(array);
                case JsonValueKind.String: return new JSONValue(e.GetString());
                case JsonValueKind.Number: return new JSONValue(e.GetDouble());
                case JsonValueKind.True: return new JSONValue(true);
                case JsonValueKind.False: return new JSONValue(false);
                default: return new JSONValue(JSONValueType.Null);
            }
        }

        internal static string Write(Action<Utf8JsonWriter> write)
        {
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, WriterOptions)) write(w);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        internal static void WriteValue(Utf8JsonWriter w, JSONValue v)
        {
            switch (v?.Type ?? JSONValueType.Null)
            {
                case JSONValueType.String: w.WriteStringValue(v.Str); break;
                case JSONValueType.Number:
                    if (double.IsFinite(v.Number)) w.WriteNumberValue(v.Number); else w.WriteNullValue();
                    break;
                case JSONValueType.Object: WriteObject(w, v.Obj); break;
                case JSONValueType.Array: WriteArray(w, v.Array); break;
                case JSONValueType.Boolean: w.WriteBooleanValue(v.Boolean); break;
                default: w.WriteNullValue(); break;
            }
        }

        internal static void WriteObject(Utf8JsonWriter w, JSONObject obj)
        {
            w.WriteStartObject();
            foreach (var p in obj) { w.WritePropertyName(p.Key); WriteValue(w, p.Value); }
            w.WriteEndObject();
        }

        internal static void WriteArray(Utf8JsonWriter w, JSONArray array)
        {
            w.WriteStartArray();
            foreach (var v in array) WriteValue(w, v);
            w.WriteEndArray();
        }
    }
}
