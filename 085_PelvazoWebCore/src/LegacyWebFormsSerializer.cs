/*
 * Converts objects to and from JSON with Json.NET, embedding a type name for each object. The
 * writer emits that marker as "__type" instead of "$type", and the reader maps it back.
 * Deserializing passes two gates: the requested type T must carry
 * AllowLegacyDeserializationAttribute, and every type named inside the JSON must pass the binder's
 * allow-list. One shared serializer built from DefaultSettings handles both directions, and a
 * custom converter writes System.Drawing.Size as just Width and Height.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using GarmeFen.Core;
using Pelvazo.Reflection;

namespace Pelvazo.Web.Core
{
    public static class LegacyWebFormsSerializer
    {
        /// <summary>
        /// Omitting the byte-order mark keeps the stream, and so the returned string, from starting
        /// with a BOM character.
        /// </summary>
        private static readonly Encoding Utf8WithoutBom = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);

        /// <summary>
        /// Objects writes a type name for each object. ReadAhead lets that marker appear anywhere
        /// inside an object, not only first. EscapeHtml escapes characters such as &lt; and &gt;
        /// inside strings.
        /// </summary>
        public static readonly JsonSerializerSettings DefaultSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Objects,
            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full,
            SerializationBinder = new LegacyWebFormsSerializationBinder(),
            Converters = { new SizeJsonConverter() },
            MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
            StringEscapeHandling = StringEscapeHandling.EscapeHtml
        };

        private static readonly JsonSerializer Serializer = JsonSerializer.Create(DefaultSettings);

        public static string LegacyToJson<T>(this T toSerialize)
        {
            using (var ms = new MemoryStream())
            using (var sw = new StreamWriter(ms, Utf8WithoutBom))
            {
                // CustomJsonWriter is what renames $type during writing.
                Serializer.Serialize(new CustomJsonWriter(sw), toSerialize);
                // Flush moves buffered text into the MemoryStream before its bytes are copied out;
                // without it the result could come back cut short.
                sw.Flush();
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T LegacyParseJson<T>(this string json)
        {
            // Rejects any target type without the attribute before parsing starts. The thrown
            // ArgumentException carries "json" as its message.
            if (!typeof(T).HasCustomAttribute<AllowLegacyDeserializationAttribute>(false))
            {
                throw new ArgumentException(nameof(json));
            }

            // Turns the string back into UTF-8 bytes, matching the encoding the writer produced.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            using (var sr = new StreamReader(ms, Utf8WithoutBom))
            {
                return Serializer.Deserialize<T>(new CustomJsonReader(sr));
            }
        }

        /// <summary>
        /// Checks each type name met while deserializing; names written during serialization pass
        /// straight through to the default binder.
        /// </summary>
        private class LegacyWebFormsSerializationBinder : ISerializationBinder
        {
            private readonly DefaultSerializationBinder _defaultSerializationBinder = new DefaultSerializationBinder();
            public Type BindToType(string assemblyName, string typeName)
            {
                var type = _defaultSerializationBinder.BindToType(assemblyName, typeName);
                // One disallowed type anywhere in the JSON stops the whole parse with a
                // JsonSerializationException.
                if (!IsAllowedType(type))
                {
                    throw new JsonSerializationException($"Type '{typeName}' is not allowed for legacy deserialization.");
                }

                return type;
            }

            /// <summary>
            /// Allows arrays whose element type is allowed and any type carrying the attribute.
            /// From the core library it also allows value types, string, and generics whose
            /// arguments are all allowed. Example: List&lt;int&gt; passes because it is a
            /// core-library generic and int is a value type, while a core-library class such as
            /// Exception fails.
            /// </summary>
            private static bool IsAllowedType(Type type)
            {
                if (type.IsArray)
                    return IsAllowedType(type.GetElementType());
                // This check runs before the assembly test, so marked types from any assembly
                // pass, and a marked generic type passes without its arguments being checked.
                if (type.HasCustomAttribute<AllowLegacyDeserializationAttribute>(false))
                    return true;
                if (type.Assembly != typeof(object).Assembly)
                    return false;
                if (type.IsGenericType)
                    return type.GetGenericArguments().All(IsAllowedType);
                return type.IsValueType || type == typeof(string);
            }
            public void BindToName(Type serializedType, out string assemblyName, out string typeName) => _defaultSerializationBinder.BindToName(serializedType, out assemblyName, out typeName);
        }

        private class CustomJsonWriter : JsonTextWriter
        {
            public CustomJsonWriter(TextWriter textWriter) : base(textWriter)
            {
            }

            public override void WritePropertyName(string name, bool escape)
            {
                // Renames only the metadata key; every other property name is written unchanged.
                if (name == "$type") name = "__type";
                base.WritePropertyName(name, escape);
            }
        }

        private class CustomJsonReader : JsonTextReader
        {
            public CustomJsonReader(TextReader reader) : base(reader)
            {
            }

            public override bool Read()
            {
                var ret = base.Read();
                // Any property named "__type" is presented to Json.NET as "$type", so the type
                // marker the writer renamed is recognised again.
                if (ret && TokenType == JsonToken.PropertyName && Value != null && Value.Equals("__type"))
                    SetToken(JsonToken.PropertyName, "$type");
                return ret;
            }
        }

        private class SizeJsonConverter : JsonConverter
        {
            /// <summary>
            /// Only System.Drawing.Size goes through this converter.
            /// </summary>
            public override bool CanConvert(Type objectType) => objectType == typeof(Size);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Writes just the two numbers, for example {"Width":10,"Height":20}, with no type
                // marker for Size.
                var obj = (Size)value;
                var jObj = new JObject
                {
                    { "Width", obj.Width },
                    { "Height", obj.Height }
                };
                jObj.WriteTo(writer);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var obj = JObject.Load(reader);
                // A missing Width or Height makes the int cast throw.
                return new Size { Width = (int)obj["Width"], Height = (int)obj["Height"] };
            }
        }
    }
}
