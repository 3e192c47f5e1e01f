/*
 * Converts licenses to and from text in two formats. Serialize writes IPelvazoLicense objects as
 * XML through an XmlSerializer built for PelvazoLicense, and License objects as indented JSON. Any
 * other object, null included, throws NotImplementedException. Deserialize decodes the bytes as
 * UTF-8 and picks JSON when the first non-whitespace character opens an object or array; otherwise
 * it tries XML. Local dates in JSON pass through LegacyLocalDateConverter.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using NodaTime;
using NodaTime.Serialization.JsonNet;
using Pelvazo.JsonSerialization;
using GalveDor.Core.Licensing.New;

namespace GalveDor.Core.Licensing
{
    public class LicenseSerializer : ILicenseSerializer
    {
        public string Serialize(object license)
        {
            if (license is IPelvazoLicense legacy)
            {
                return SerializeLegacyLicense(legacy);
            }
            else if (license is License newLicense)
            {
                return SerializeJsonLicense(newLicense);
            }

            throw new NotImplementedException();
        }

        public static string SerializeJsonLicense(ILicense license)
        {
            if (license == null)
            {
                return null;
            }

            //do not use JsonLicenseSerializerSettings, it will end up serializing type name
            return license.PelvazoToOrderedJson(JsonLicenseSettings);
        }

        /// <summary>
        /// This is a property, so each use builds fresh settings. Nulls are omitted, so an unset
        /// end date or count has no key at all, and no type names are written.
        /// </summary>
        private static JsonSerializerSettings JsonLicenseSettings =>
            new JsonSerializerSettings
            {
                Formatting = Newtonsoft.Json.Formatting.Indented,
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.None,
                
                Converters = new[]
                {
                    new LegacyLocalDateConverter()
                }
            };

        /// <summary>
        /// The XmlSerializer is built for the concrete PelvazoLicense type, so other
        /// IPelvazoLicense types may not serialize.
        /// </summary>
        private static string SerializeLegacyLicense(IPelvazoLicense license)
        {
            var doc = new XmlDocument();
            using (var stream = new MemoryStream())
            {
                var serializer = new XmlSerializer(typeof(PelvazoLicense));
                serializer.Serialize(stream, license);
                // Rewinds so XmlDocument loads what was just written from the start; without this,
                // Load would start at the end of the stream.
                stream.Position = 0;
                doc.Load(stream);
            }

            return doc.OuterXml;
        }

        public object Deserialize(byte[] bytes)
        {
            // Null bytes fail here with ArgumentNullException, before any format check.
            var jsonString = Encoding.UTF8.GetString(bytes);
            if (IsJson(jsonString))
            {
                // Errors in the JSON branch are not caught here and surface unchanged.
                return jsonString.PelvazoFromJson<License>(JsonLicenseSettings);
            }

            try
            {
                using var stream = new MemoryStream(bytes);

                var serializer = new XmlSerializer(typeof(PelvazoLicense));
                return (PelvazoLicense)serializer.Deserialize(stream);
            }
            catch
            {
                // Any XML failure, whether the content is malformed or not a license, becomes this
                // same exception and message.
                throw new LicenseSerializationException("Unsupported license format");
            }
        }

        private static bool IsJson(string serializedString)
        {
            // FirstOrDefault yields the null character for empty or all-whitespace input, so such
            // input counts as not JSON, falls to the XML branch and fails there.
            var firstNonWhitespace = serializedString.TrimStart().FirstOrDefault();

            return firstNonWhitespace == '{' || firstNonWhitespace == '[';
        }
    }

    /// <summary>
    /// Writes a LocalDate as an object with year, month, day and calendar keys. On read it accepts
    /// null, that object form, or anything the standard NodaTime LocalDate converter accepts, such
    /// as an ISO date string.
    /// </summary>
    internal class LegacyLocalDateConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var localDate = (LocalDate)value;
            serializer.Serialize(writer, new CustomLocalDate(localDate));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Lets a nullable LocalDate property read a JSON null.
            if (reader.TokenType == JsonToken.Null)
                return null;

            if (reader.TokenType == JsonToken.StartObject)
            {
                CustomLocalDate customLocalDate = serializer.Deserialize<CustomLocalDate>(reader);
                // The calendar key is ignored; the date is always built in NodaTime's ISO
                // calendar.
                return new LocalDate(customLocalDate.Year, customLocalDate.Month, customLocalDate.Day);
            }

            return _localDateConverter.ReadJson(reader, objectType, existingValue, serializer);
        }

        public override bool CanConvert(Type objectType) =>
            objectType == typeof(LocalDate) || objectType == typeof(LocalDate?);

        private readonly JsonConverter _localDateConverter = NodaConverters.LocalDateConverter;
    }

    internal class CustomLocalDate
    {
        public CustomLocalDate(LocalDate localDate)
        {
            Year = localDate.Year;
            Month = localDate.Month;
            Day = localDate.Day;
        }

        [JsonProperty("year")]
        public int Year { get; set; }

        [JsonProperty("month")]
        public int Month { get; set; }

        [JsonProperty("day")]
        public int Day { get; set; }

        [JsonProperty("calendar")]
        public int Calendar => 0; //gregorian

    }
}
