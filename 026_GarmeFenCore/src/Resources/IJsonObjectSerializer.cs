/*
 * Round-trips a Pelvazo JsonObject through a string.
 */
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources
{
    public interface IJsonObjectSerializer
    {
        JsonObject Deserialize(string serialized);
        string Serialize(JsonObject jsonObject);
    }
}
