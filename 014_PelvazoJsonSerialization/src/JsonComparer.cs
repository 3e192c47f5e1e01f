/*
 * Compares two JSON documents while ignoring "$id" reference markers, so output from separate
 * serializations can still match.
 */
using Newtonsoft.Json.Linq;

namespace Pelvazo.JsonSerialization
{
    public static class JsonComparer
    {
        public static bool JsonEqual(this string persistedJson1, string persistedJson2)
        {
            if (persistedJson1 is null && persistedJson2 is null)
            {
                return true;
            }
            if (persistedJson1 is null || persistedJson2 is null)
            {
                return false;
            }

            // Both sides must parse as JSON objects. The compared text is re-formatted, so
            // whitespace may differ, but property order still matters.
            return RemoveIds(persistedJson1) == RemoveIds(persistedJson2);
        }

        private static string RemoveIds(string persistedJson2)
        {
            return JObject.Parse(persistedJson2).DeepCloneAndClearIds().ToString();
        }
    }
}
