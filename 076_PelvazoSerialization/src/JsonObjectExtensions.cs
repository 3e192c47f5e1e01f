/*
 * Reads and writes JsonObject trees as JSON text or streams. Each call builds a fresh Newtonsoft
 * serializer with its own JsonObjectConverter and string pool provider. Parsing uses a reader that
 * keeps date-like text as plain strings. The clone helpers strip "$id" keys at every depth of the
 * copy, and AllJsonObjects flattens a tree into the root plus every nested object. The obsolete
 * extensions simply forward to JsonObject.ConvertTo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Pelvazo.Text;

namespace Pelvazo.Serialization
{
    public static class JsonObjectExtensions
    {
        public static JsonObject? ParseJsonObject(this string jsonString)
        {
            // A null string returns null instead of reaching StringReader.
            if (null == jsonString) return null;
            using var textReader = new NoneDateParseHandlingJsonTextReader(new StringReader(jsonString));
            return CreateSerializer().Deserialize<JsonObject>(textReader);
        }

        public static JsonObject? ParseJsonObject(this Stream stream)
        {
            // Disposing the JSON reader closes the StreamReader and with it the caller's stream,
            // unlike the writing overload below.
            using var textReader = new NoneDateParseHandlingJsonTextReader(new StreamReader(stream, Encoding.UTF8));
            return CreateSerializer().Deserialize<JsonObject>(textReader);
        }

        public static string SerializeJsonObject(this JsonObject jsonObject)
        {
            var stringBuilder = new StringBuilder();
            using var stringWriter = new StringWriter(stringBuilder);
            using var jsonTextWriter = new JsonTextWriter(stringWriter);
            CreateSerializer().Serialize(jsonTextWriter, jsonObject);
            return stringBuilder.ToString();
        }

        public static IEnumerable<JsonObject> AllJsonObjects(this JsonObject jsonObject) => jsonObject.AllJsonObjectsInternal();

        private static IEnumerable<JsonObject> AllJsonObjectsInternal(this object jsonObject) => jsonObject switch
        {
            JsonObject obj   => new[] {obj}.Concat(obj.Values.SelectMany(AllJsonObjectsInternal)),
            JsonArray array  => array.SelectMany(AllJsonObjectsInternal),
            var _            => Array.Empty<JsonObject>()
        };

        public static void SerializeJsonObject(this JsonObject jsonObject, Stream stream)
        {
            // leaveOpen is true, so the caller's stream stays usable; disposing the writers at the
            // end of the method flushes the buffered output into it.
            using var streamWriter = new StreamWriter(stream, Encoding.UTF8, 1024, true);
            using var jsonTextWriter = new JsonTextWriter(streamWriter);
            CreateSerializer().Serialize(jsonTextWriter, jsonObject);
        }

        private static JsonSerializer CreateSerializer()
        {
            // A new converter and provider are created on every call; nothing here is cached
            // between calls.
            var serializer = new JsonSerializer();
            serializer.Converters.Add(new JsonObjectConverter(new OneTimeStringPoolProvider()));
            return serializer;
        }
        
        public static JsonObject CloneAndClearIds(this JsonObject json)
        {
            // Clearing runs on the copy, so the input keeps its "$id" entries.
            var result = json.DeepClone();
            result.ClearIdsRecursive();
            return result;
        }

        public static JsonArray CloneAndClearIds(this JsonArray json)
        {
            JsonArray result = json.DeepClone();
            result.ClearIdsRecursive();
            return result;
        }

        /// <summary>
        /// Recursively clear all ids.
        /// </summary>
        public static void ClearIdsRecursive(this JsonObject json)
        {
            // Removal comes before the loop because changing the dictionary while enumerating
            // Values would throw InvalidOperationException. Only the "$id" key is removed, and an
            // absent key is ignored.
            json.Remove("$id");
            foreach (object value in json.Values)
            {
                switch (value)
                {
                    case JsonObject obj:
                        obj.ClearIdsRecursive();
                        break;
                    case JsonArray arr:
                        arr.ClearIdsRecursive();
                        break;
                }
            }
        }

        public static void ClearIdsRecursive(this JsonArray json)
        {
            // Arrays hold no ids themselves; only the objects inside them, at any depth, are
            // cleared.
            foreach (object item in json)
            {
                switch (item)
                {
                    case JsonObject obj:
                        obj.ClearIdsRecursive();
                        break;
                    case JsonArray arr:
                        arr.ClearIdsRecursive();
                        break;
                }
            }
        }


        [Obsolete("This is NOT how you cast to other types. Use JsonObject.ValueAs<T>() if you're working with Json objects.")]
        public static T As<T>(this object value) => JsonObject.ConvertTo<T>(value)!;

        [Obsolete("This is NOT how you cast to other types. Use JsonObject.ValueAs<T>() if you're working with Json objects.")]
        public static T Value<T>(this object value) => JsonObject.ConvertTo<T>(value)!;

        [Obsolete("This is NOT how you cast to other types. Use JsonObject.SafeValueAs<T>() if you're working with Json objects.")]
        public static T? SafeValue<T>(this object? value) => value == null ? default : JsonObject.ConvertTo<T>(value);

        [Obsolete("This is NOT how you cast to other types. Use JsonObject.SafeValueAs<T>() if you're working with Json objects.")]
        public static T SafeValue<T>(this object? value, T defaultValue) => value == null ? defaultValue : JsonObject.ConvertTo<T>(value);
    }

    public class NoneDateParseHandlingJsonTextReader : JsonTextReader
    {
        public NoneDateParseHandlingJsonTextReader(TextReader reader) : base(reader)
        {
            // Date-looking text stays a String token instead of becoming a DateTime, so it is kept
            // exactly and pooled like any other string.
            base.DateParseHandling = DateParseHandling.None;
        }

        /// <summary>
        /// A read-only shadow of the base property, so code holding this type cannot switch date
        /// parsing back on.
        /// </summary>
        public new DateParseHandling DateParseHandling => base.DateParseHandling;
    }
}
