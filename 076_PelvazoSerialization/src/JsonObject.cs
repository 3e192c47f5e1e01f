/*
 * Models a JSON object as a string-keyed dictionary of loosely typed values, with typed accessors
 * that all go through ConvertTo. It also provides a Newtonsoft converter that builds these
 * dictionaries from tokens. Reading turns nested objects into JsonObject, arrays into JsonArray,
 * strings into pooled instances, and everything else into what the serializer yields. Writing
 * emits each pair through the serializer. DeepClone walks the same shapes, so any value other than
 * these containers, value types and strings stops a clone with NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace Pelvazo.Serialization
{
    public class JsonObject : Dictionary<string, object>
    {
        /// <summary>
        /// Hides the base indexer so a missing key reads as null instead of throwing
        /// KeyNotFoundException; a stored null and an absent key therefore look the same to
        /// callers.
        /// </summary>
        public new object? this[string propertyName]
        {
            get => this.TryGetValue(propertyName, out var value) ? value : null;
            [param: DisallowNull]
            set => base[propertyName] = value!;
        }

        public T ValueAs<T>(string propertyName)
        {
            // A missing key hands null to ConvertTo. For a non-nullable value type such as int,
            // that reaches Convert.ChangeType with null and throws, whereas SafeValueAs returns a
            // default.
            return ConvertTo<T>(this[propertyName])!;
        }

        public T? SafeValueAs<T>(string propertyName)
        {
            object? value = this[propertyName];
            // Absence or a stored null yields default(T) before any conversion runs, for example 0
            // for int.
            return null == value ? default : ConvertTo<T>(value);
        }

        public T SafeValueAs<T>(string propertyName, T defaultValue)
        {
            object? value = this[propertyName];
            return null == value ? defaultValue : ConvertTo<T>(value);
        }

        [return: NotNullIfNotNull(nameof(value))]
        public static T? ConvertTo<T>(object? value)
        {
            // Values already of type T, including subclasses, are returned unchanged without going
            // through Convert.
            if (value is T typedValue)
            {
                return typedValue;
            }

            var type = typeof(T);
            // For a Nullable T, null maps to null and other values are converted to the underlying
            // type. For example, a long 5 requested as int? becomes an int 5, and the cast below
            // wraps it into int?.
            if (type.IsNullableType())
            {
                if (value == null)
                {
                    return default;
                }

                type = Nullable.GetUnderlyingType(type);
            }

            // Conversion goes through IConvertible with the invariant culture, so the string "1.5"
            // becomes the double 1.5 on any machine locale. Values that cannot convert throw
            // InvalidCastException or FormatException.
            return (T) Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public object? Property(string propertyName)
        {
            return this[propertyName];
        }

        /// <summary>
        /// Hides Dictionary.Remove so it returns the removed value, or null when the key was
        /// absent, instead of a bool.
        /// </summary>
        public object? Remove(string propertyName)
        {
            var value = this[propertyName];
            base.Remove(propertyName);
            return value;
        }

        /// <summary>
        /// Fills a fresh dictionary pair by pair, so the clone shares no JsonObject or JsonArray
        /// with the original.
        /// </summary>
        public JsonObject DeepClone() => 
            this.Aggregate(new JsonObject(), (clone, pair) =>
            {
                clone[pair.Key] = DeepCloneObject(pair.Value);
                return clone;
            });

        [return: NotNullIfNotNull(nameof(obj))]
        public static object? DeepCloneObject(object? obj) => obj switch
        {
            null               => null,
            JsonObject objects => objects.DeepClone(),
            JsonArray array    => new JsonArray(array.Select(v => DeepCloneObject(v))),
            var _              => ClonePrimitives(obj)
        };

        [return: NotNullIfNotNull(nameof(obj))]
        private static object? ClonePrimitives(object? obj)
        {
            if (obj == null) return null;

            var type = obj.GetType();
            // Any reference type other than string, such as a List from outside these classes,
            // aborts the whole clone.
            if (type.IsValueType || obj is string)
                return obj; //value types are cloned by-value, so can return the reference on them
            throw new NotSupportedException($"Clone on {type} is not supported");
        }

        public override string ToString()
        {
            // Uses the same converter setup as SerializeJsonObject, so ToString gives JSON text
            // rather than the dictionary's type name.
            return this.SerializeJsonObject();
        }

        [return: NotNullIfNotNull(nameof(o))]
        public static JsonObject? FromObject(object o)
        {
            // Round-trips through JSON text: Newtonsoft's default settings write o, then
            // ParseJsonObject reads it back. Only members Newtonsoft serializes survive, and
            // nested objects become JsonObject instances.
            string json = JsonConvert.SerializeObject(o);
            return json.ParseJsonObject();
        }
    }

    public class JsonObjectConverter : JsonConverter
    {
        /// <summary>
        /// The pool is created on first use, so a converter that never reads a string never calls
        /// the provider.
        /// </summary>
        private readonly Lazy<StringPool> _stringPool;

        public JsonObjectConverter(IStringPoolProvider stringPoolProvider)
        {
            _stringPool = new Lazy<StringPool>(stringPoolProvider.Get);
        }
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(JsonObject);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartObject)
            {
                var jsonObject = new JsonObject();
                // Each pass starts on a PropertyName token, and ReadProperty leaves the reader on
                // the last token of that value. The next Read therefore moves to the following
                // property or to the closing EndObject.
                while (reader.Read() && reader.TokenType != JsonToken.EndObject)
                {
                    ReadProperty(jsonObject, reader, serializer);
                }

                return jsonObject;
            }

            // Tokens other than StartObject get the serializer's default handling.
            return serializer.Deserialize(reader);
        }

        private void ReadProperty(JsonObject jsonObject, JsonReader reader, JsonSerializer serializer)
        {
            // Tokens that are not property names, such as comments, are skipped without effect.
            if (reader.TokenType == JsonToken.PropertyName)
            {
                // Property names pass through the same pool as string values.
                string propName = PooledString((string)reader.Value!);
                // If input ends right after a name, the property is not added.
                if (reader.Read())
                {
                    jsonObject[propName] = ReadValue(reader, serializer);
                }
            }
        }

        private string PooledString(string stringValue)
        {
            return _stringPool.Value.GetOrAdd(stringValue);
        }

        private object ReadArray(JsonReader reader, JsonSerializer serializer)
        {
            var array = new JsonArray();
            while (reader.Read() && reader.TokenType != JsonToken.EndArray)
            {
                array.Add(ReadValue(reader, serializer));
            }

            return array;
        }

        private object ReadValue(JsonReader reader, JsonSerializer serializer)
        {
            object value;
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    // Goes back through the serializer, which picks this converter again for
                    // JsonObject, so nested objects become JsonObject rather than JObject.
                    value = serializer.Deserialize<JsonObject>(reader);
                    break;
                case JsonToken.StartArray:
                    value = ReadArray(reader, serializer);
                    break;
                case JsonToken.String:
                    value = PooledString((string)reader.Value!);
                    break;
                default:
                    // Numbers, booleans and nulls take the serializer's default types; for
                    // example, 42 arrives as a long and 1.5 as a double.
                    value = serializer.Deserialize(reader);
                    break;
            }

            return value!;
        }

        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            // CanConvert limits this converter to JsonObject, so the values routed here are
            // JsonObject instances.
            WriteJsonObject(writer, serializer, (JsonObject) value);
        }


        private static void WriteJsonObject(JsonWriter writer, JsonSerializer serializer, JsonObject obj)
        {
            writer.WriteStartObject();
            {
                obj.ForEach(pair => WriteProperty(writer, serializer, pair));
            }
            writer.WriteEndObject();
        }

        private static void WriteProperty(JsonWriter writer, JsonSerializer serializer, KeyValuePair<string, object> pair)
        {
            writer.WritePropertyName(pair.Key);
            // Values go back through the serializer, so nested JsonObjects reuse this converter
            // and other values get default handling.
            serializer.Serialize(writer, pair.Value);
        }
    }
}
