using Newtonsoft.Json;
using Pelvazo.JsonSerialization;

namespace Pelvazo.Web.Core.Serialization
{
    /// <summary>
    /// Reads and writes the client's JSON with the client settings the JSON results send it with (JsonNetResult.CreateForClient).
    /// </summary>
    public class ClientJsonSerializer : IClientJsonSerializer
    {
        public string Serialize<T>(T value) => JsonConvert.SerializeObject(value, JsonSettings.Client);

        public T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json, JsonSettings.Client);
    }
}
