/*
 * Extension methods that pair a value or string with one of the JsonSettings presets. They cover
 * plain JSON strings, gzip-compressed byte arrays, RawJson wrappers and property-ordered output.
 * Compressed output passes serializer → StreamWriter → GZipStream → MemoryStream, and reading runs
 * the same chain in reverse. Bytes from PelvazoToCompressedJson must therefore be read through
 * PelvazoFromCompressedJson with matching settings. The Persisted, Client and Clean pairs each use
 * one preset in both directions.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pelvazo.Serialization;

namespace Pelvazo.JsonSerialization
{
    public static class JsonSerializerExtensions
    {
        /// <summary>
        /// Deep copy made by a round trip through the Default settings, so private fields, type
        /// names and shared references survive. Members those settings skip are not carried into
        /// the copy.
        /// </summary>
        public static T JsonClone<T>(this T value) => value.PelvazoToJson().PelvazoFromJson<T>();

        public static byte[] PelvazoToPersistedCompressedJson<T>(
            this T value, CompressionLevel compressionLevel = CompressionLevel.Fastest)
            => value.PelvazoToCompressedJson<T>(JsonSettings.Persistence, compressionLevel);

        public static byte[] PelvazoToCompressedJson<T>(
            this T value, JsonSerializerSettings settings, CompressionLevel compressionLevel = CompressionLevel.Fastest)
        {
            var serializer = JsonSerializer.Create(settings);

            using (var stream = new MemoryStream())
            {
                // The GZipStream must be disposed before ToArray so its final block and footer
                // reach the MemoryStream. Disposing it also closes the MemoryStream, but ToArray
                // still works on a closed MemoryStream.
                using (var gzip = new GZipStream(stream, compressionLevel))
                using (var sw = new StreamWriter(gzip))
                {
                    serializer.Serialize(sw, value);
                }

                return stream.ToArray();
            }
        }

        public static T PelvazoFromPersistedCompressedJson<T>(this byte[] compressedJson)
            => compressedJson.PelvazoFromCompressedJson<T>(JsonSettings.Persistence);

        public static T PelvazoFromCompressedJson<T>(this byte[] compressedJson, JsonSerializerSettings settings)
        {
            var serializer = JsonSerializer.Create(settings);

            using (var stream = new MemoryStream(compressedJson))
            using (var gz = new GZipStream(stream, CompressionMode.Decompress))
            using (var sr = new StreamReader(gz))
            using (var jsonTextReader = new JsonTextReader(sr))
            {
                return serializer.Deserialize<T>(jsonTextReader);
            }
        }

        public static string PelvazoToPersistedJson<T>(this T value) => value.PelvazoToJson(JsonSettings.Persistence);
        public static string PelvazoToClientJson<T>(this T value) => value.PelvazoToJson(JsonSettings.Client);
        public static string PelvazoToCleanJson<T>(this T value) => value.PelvazoToJson(JsonSettings.Clean);

        public static string PelvazoToJson<T>(this T value) => JsonConvert.SerializeObject(value, JsonSettings.Default);
        public static string PelvazoToJson<T>(this T value, JsonSerializerSettings settings)
            => JsonConvert.SerializeObject(value, settings);

        /// <summary>
        /// Gives the same text as PelvazoToCleanJson, wrapped in RawJson.
        /// PelvazoFromCleanJsonString reads its Value back with the same settings.
        /// </summary>
        public static RawJson PelvazoToCleanJsonString<T>(this T value)
            => new RawJson(JsonConvert.SerializeObject(value, JsonSettings.Clean));

        public static T PelvazoFromPersistedJson<T>(this string json)
            => JsonConvert.DeserializeObject<T>(json, JsonSettings.Persistence);
        public static T PelvazoFromJson<T>(this string json) => JsonConvert.DeserializeObject<T>(json, JsonSettings.Default);
        public static T PelvazoFromJson<T>(this string json, JsonSerializerSettings settings)
            => JsonConvert.DeserializeObject<T>(json, settings);
        public static T PelvazoFromClientJson<T>(this string json) => JsonConvert.DeserializeObject<T>(json, JsonSettings.Client);
        public static T PelvazoFromCleanJson<T>(this string json) => JsonConvert.DeserializeObject<T>(json, JsonSettings.Clean);
        public static T PelvazoFromCleanJsonString<T>(this RawJson rawJson)
            => JsonConvert.DeserializeObject<T>(rawJson.Value, JsonSettings.Clean);

        /// <summary>
        /// Builds its own settings with no type names, nulls dropped and properties sorted by name,
        /// giving stable text for equal values. Unlike Clean it adds no EnumConverter, so enums are
        /// written as numbers.
        /// </summary>
        public static string PelvazoToOrderedCleanJson<T>(this T value)
        {
            var settings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.None,
                ContractResolver = new OrderedContractResolver()
            };

            return JsonConvert.SerializeObject(value, settings);
        }

        public static string PelvazoToOrderedJson<T>(this T value, JsonSerializerSettings settings)
        {
            // Overwrites the ContractResolver on the settings object passed in, so the caller's
            // instance keeps the ordering resolver afterwards. JsonSettings properties hand out a
            // fresh instance on each access.
            settings.ContractResolver = new OrderedContractResolver();

            return JsonConvert.SerializeObject(value, settings);
        }

        private class OrderedContractResolver : DefaultContractResolver
        {
            protected override System.Collections.Generic.IList<JsonProperty> CreateProperties(
                System.Type type, MemberSerialization memberSerialization)
            {
                // Sorts with the default string comparer on each property's final JSON name, so
                // the order holds for every type this resolver builds.
                return base.CreateProperties(type, memberSerialization).OrderBy(p => p.PropertyName).ToList();
            }
        }
    }
}
