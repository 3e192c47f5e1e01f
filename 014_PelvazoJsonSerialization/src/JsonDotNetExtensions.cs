/*
 * Reads a token's "$type" property as a string, giving null when it is absent.
 */
using Newtonsoft.Json.Linq;

namespace Pelvazo.JsonSerialization
{
    public static class JsonDotNetExtensions
    {
        public static string TypeName(this JToken token)
        {
            return token["$type"]?.Value<string>();
        }
    }
}
