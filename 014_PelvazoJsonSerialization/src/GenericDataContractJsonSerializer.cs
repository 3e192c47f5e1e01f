/*
 * Wraps one DataContractJsonSerializer built for T and turns objects into UTF-8 JSON text and back
 * through in-memory streams.
 */
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;

namespace Pelvazo.JsonSerialization
{
    public class GenericDataContractJsonSerializer<T> : IGenericDataContractJsonSerializer<T>
    {
        private readonly DataContractJsonSerializer _dataContractJsonSerializer = new DataContractJsonSerializer(typeof(T));

        public string Serialize(T inputObject)
        {
            using (var memoryStream = new MemoryStream())
            {
                _dataContractJsonSerializer.WriteObject(memoryStream, inputObject);
                // The serializer writes UTF-8 bytes, so the buffer is decoded with that same
                // encoding to give the string.
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }

        public T Deserialize(string json)
        {
            using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)_dataContractJsonSerializer.ReadObject(memoryStream);
            }
        }
    }
}
