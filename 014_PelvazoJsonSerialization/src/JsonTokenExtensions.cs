/*
 * Helpers for Json.NET tokens: spotting serializer metadata properties, stripping "$id" markers
 * from a copy, and reading values with a default for a null token.
 */
using Newtonsoft.Json.Linq;
using Pelvazo.Collections;

namespace Pelvazo.JsonSerialization
{
    public static class JsonTokenExtensions
    {
        public static bool IsReservedSerializerProperty(this JProperty property) =>
            property.Name == "$id" || property.Name == "$type";

        public static JToken DeepCloneAndClearIds(this JToken token)
        {
            var clone = token.DeepClone();
            clone.ClearIdsRecursive();

            return clone;
        }

        private static void ClearIdsRecursive(this JToken json)
        {
            (json as JObject)?["$id"]?.Parent.Remove();
            json.Children().ForEach(t => t.ClearIdsRecursive());
        }

        public static T SafeValue<T>(this JToken token) => token == null ? default : token.Value<T>();

        public static T SafeValue<T>(this JToken token, T defaultValue) => token != null ? token.Value<T>() : defaultValue;
    }
}
