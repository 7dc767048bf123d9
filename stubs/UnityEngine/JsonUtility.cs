// Engine stand-in: UnityEngine.JsonUtility, Unity's JSON rules (serialized fields only, no engine object references) on top of System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Converts between JSON text and an object's serialized fields. ToJson walks the fields
    /// through WriteObject and WriteValue into a Utf8JsonWriter. FromJson and FromJsonOverwrite
    /// parse the text into a JsonObject and fill the fields through ReadObject and TryRead. Fields
    /// of engine object types, or collections of them, are skipped in both directions. A value of
    /// the wrong JSON kind leaves its field as it was, while a null or missing class field gets a
    /// fresh instance.
    /// </summary>
    public static class JsonUtility
    {
        const int MaxDepth = 10; // Unity stops nesting serializable classes at 10 levels

        public static string ToJson(object obj) => ToJson(obj, false);

        /// <summary>The object's serialized fields as JSON; "" for null, "{}" for a thing that is not a class or struct.</summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var type = obj.GetType();
            if (!IsObjectType(type)) return "{}";
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var w = new Utf8JsonWriter(stream, options)) WriteObject(w, obj, type, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>A new instance of the type with the JSON's values in its serialized fields.</summary>
        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (!IsObjectType(type)) throw new ArgumentException("JSON must represent an object type.");
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            var obj = CreateInstance(type);
            ReadObject(ParseObject(json), obj, type, 0);
            return obj;
        }

        /// <summary>Writes the JSON's values into the object's serialized fields; absent keys leave fields as they are.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrWhiteSpace(json)) return;
            ReadObject(ParseObject(json), objectToOverwrite, objectToOverwrite.GetType(), 0);
        }

        // ---- kinds of types

        static bool IsCollection(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        static bool IsScalar(Type t) => t.IsEnum || t == typeof(string) || (t.IsPrimitive && Type.GetTypeCode(t) != TypeCode.Object);
        static bool IsObjectType(Type t) => !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !IsCollection(t) && !t.IsPointer
            && !typeof(Delegate).IsAssignableFrom(t) && Nullable.GetUnderlyingType(t) == null;
        /// <summary>Whether a field of this type is written and read: no engine object references, no odd primitives.</summary>
        static bool Handled(Type t)
        {
            if (IsCollection(t)) t = Serialization.ElementType(t);
            if (typeof(Object).IsAssignableFrom(t)) return false;
            return IsScalar(t) || IsObjectType(t);
        }
        /// <summary>Whether the type holds classes or structs (and so counts toward the depth limit).</summary>
        static bool Nests(Type t) => !IsScalar(IsCollection(t) ? Serialization.ElementType(t) : t);

        static object CreateInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            try { return Activator.CreateInstance(t, nonPublic: true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // ---- writing

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            foreach (var f in Serialization.SerializedFields(type))
            {
                if (!Handled(f.FieldType) || (depth >= MaxDepth && Nests(f.FieldType))) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)value ?? ""); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
            if (t.IsPrimitive)
            {
                switch (Type.GetTypeCode(t))
                {
                    case TypeCode.Boolean: w.WriteBooleanValue((bool)value); return;
                    case TypeCode.Single: WriteReal(w, (float)value); return;
                    case TypeCode.Double: WriteReal(w, (double)value); return;
                    case TypeCode.Char: w.WriteNumberValue((int)(char)value); return;
                    case TypeCode.UInt64: w.WriteNumberValue((ulong)value); return;
                    default: w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return;
                }
            }
            if (IsCollection(t))
            {
                var element = Serialization.ElementType(t);
                w.WriteStartArray();
                if (value != null) foreach (var item in (IList)value) WriteValue(w, item, element, depth);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, value ?? CreateInstance(t), t, depth); // Unity never writes null for a serializable class
        }

        /// <summary>Floats as Unity writes them: shortest round-trip form, whole numbers with ".0"; NaN and infinities as strings.</summary>
        static void WriteReal(Utf8JsonWriter w, double d, string text)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) { w.WriteStringValue(text); return; }
            if (text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0) text += ".0";
            w.WriteRawValue(text, skipInputValidation: true);
        }
        static void WriteReal(Utf8JsonWriter w, float f) => WriteReal(w, f, f.ToString("R", CultureInfo.InvariantCulture));
        static void WriteReal(Utf8JsonWriter w, double d) => WriteReal(w, d, d.ToString("R", CultureInfo.InvariantCulture));

        // ---- reading

        static JsonObject ParseObject(string json)
        {
            JsonNode node;
            try { node = JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            return node as JsonObject ?? throw new ArgumentException("JSON must represent an object type.");
        }

        static void ReadObject(JsonObject node, object target, Type type, int depth)
        {
            foreach (var f in Serialization.SerializedFields(type))
            {
                var t = f.FieldType;
                if (!Handled(t) || (depth >= MaxDepth && Nests(t))) continue;
                if (node.TryGetPropertyValue(f.Name, out var value))
                {
                    if (TryRead(value, t, f.GetValue(target), depth + 1, out var result)) f.SetValue(target, result);
                }
                else if (!t.IsValueType && !IsScalar(t) && !IsCollection(t) && f.GetValue(target) == null)
                    f.SetValue(target, NewFilled(t, depth + 1)); // null plain class fields get an instance
            }
        }

        static object NewFilled(Type t, int depth)
        {
            var obj = CreateInstance(t);
            ReadObject(new JsonObject(), obj, t, depth);
            return obj;
        }

        static bool TryRead(JsonNode node, Type t, object current, int depth, out object result)
        {
            result = null;
            if (node == null) // JSON null
            {
                if (t == typeof(string)) { result = ""; return true; }
                if (IsCollection(t)) { result = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : CreateInstance(t); return true; }
                if (!t.IsValueType) { result = NewFilled(t, depth); return true; }
                return false;
            }
            if (t == typeof(string))
            {
                if (node is JsonValue sv && sv.TryGetValue<string>(out var s)) { result = s; return true; }
                return false;
            }
            if (t.IsEnum)
            {
                if (!TryNumber(node, out var d, out var l)) return false;
                result = Enum.ToObject(t, l ?? (long)Math.Truncate(d));
                return true;
            }
            if (t.IsPrimitive) return TryPrimitive(node, t, out result);
            if (IsCollection(t))
            {
                if (!(node is JsonArray array)) return false;
                var element = Serialization.ElementType(t);
                IList list = t.IsArray ? Array.CreateInstance(element, array.Count) : (IList)CreateInstance(t);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = TryRead(array[i], element, null, depth, out var r) ? r : DefaultElement(element, depth);
                    if (t.IsArray) list[i] = item; else list.Add(item);
                }
                result = list;
                return true;
            }
            if (!(node is JsonObject obj)) return false;
            var target = current ?? CreateInstance(t);
            ReadObject(obj, target, t, depth);
            result = target;
            return true;
        }

        static object DefaultElement(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsValueType) return Activator.CreateInstance(t);
            return NewFilled(t, depth);
        }

        /// <summary>A JSON number (or a numeric string such as "NaN"); l is set when it is a whole number that fits a long.</summary>
        static bool TryNumber(JsonNode node, out double d, out long? l)
        {
            d = 0; l = null;
            if (!(node is JsonValue v)) return false;
            if (v.GetValueKind() == JsonValueKind.Number)
            {
                if (v.TryGetValue<long>(out var whole)) { l = whole; d = whole; return true; }
                return v.TryGetValue<double>(out d);
            }
            if (v.GetValueKind() == JsonValueKind.String && v.TryGetValue<string>(out var s))
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            return false;
        }

        static bool TryPrimitive(JsonNode node, Type t, out object result)
        {
            result = null;
            var code = Type.GetTypeCode(t);
            if (code == TypeCode.Boolean)
            {
                if (node is JsonValue bv && (bv.GetValueKind() == JsonValueKind.True || bv.GetValueKind() == JsonValueKind.False)) { result = bv.GetValue<bool>(); return true; }
                if (TryNumber(node, out var bd, out _)) { result = bd != 0; return true; }
                return false;
            }
            if (code == TypeCode.UInt64 && node is JsonValue uv && uv.GetValueKind() == JsonValueKind.Number && uv.TryGetValue<ulong>(out var u)) { result = u; return true; }
            if (!TryNumber(node, out var d, out var l)) return false;
            if (code == TypeCode.Single) { result = (float)d; return true; }
            if (code == TypeCode.Double) { result = d; return true; }
            long n = l ?? (double.IsNaN(d) ? 0 : d >= long.MaxValue ? long.MaxValue : d <= long.MinValue ? long.MinValue : (long)Math.Truncate(d));
            unchecked
            {
                switch (code)
                {
                    case TypeCode.Int32: result = (int)n; return true;
                    case TypeCode.Int64: result = n; return true;
                    case TypeCode.Int16: result = (short)n; return true;
                    case TypeCode.SByte: result = (sbyte)n; return true;
                    case TypeCode.Byte: result = (byte)n; return true;
                    case TypeCode.UInt16: result = (ushort)n; return true;
                    case TypeCode.UInt32: result = (uint)n; return true;
                    case TypeCode.UInt64: result = (ulong)n; return true;
                    case TypeCode.Char: result = (char)n; return true;
                    default: return false;
                }
            }
        }
    }
}
