/*
 * Plain-text counterpart of the compressed serializer: it writes JSON objects with ToString and
 * reads them back by parsing the text.
 */
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources
{
    public class JsonObjectSerializer : IJsonObjectSerializer
    {
        public JsonObject Deserialize(string serialized)
        {
            return serialized.ParseJsonObject();
        }

        public string Serialize(JsonObject jsonObject)
        {
            return jsonObject.ToString();
        }
    }
}
