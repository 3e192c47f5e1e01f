/*
 * Reads enums by name as StringEnumConverter does. When a string matches no current member, it
 * falls back to the member whose PreviousEnumValueAttribute lists that string, and rethrows the
 * original error if none does.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Pelvazo.JsonSerialization
{
    public class EnumConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Non-string tokens, such as numbers or null, go straight to the base converter with
            // no fallback.
            if (reader.TokenType != JsonToken.String)
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }

            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException ex)
            {
                var enumText = reader.Value?.ToString();

                // Nullable enums are unwrapped first. The match against old names is exact and
                // case-sensitive, and the first matching public static field wins.
                var field = (System.Nullable.GetUnderlyingType(objectType) ?? objectType).GetFields(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(@field => previousNames(@field).Contains(enumText));

                var newValue = field?.GetValue(null);
                if (newValue == null)
                {
                    throw ex;
                }

                return newValue;
            }
        }

        private static IEnumerable<string> previousNames(FieldInfo @field)
        {
            return @field.GetCustomAttributes<PreviousEnumValueAttribute>().Select(a => a.PreviousEnumValue);
        }
    }
}
