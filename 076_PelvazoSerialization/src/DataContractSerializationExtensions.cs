/*
 * Converts values to and from JSON text with DataContractJsonSerializer, using UTF-8 bytes in a
 * MemoryStream as the bridge between the serializer and strings.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Pelvazo.Serialization
{
    public static class DataContractSerializationExtensions
    {
        public static string DataContractJsonSerialize<T>(this T obj)
        {
            using var memoryStream = new MemoryStream();

            // Uses the runtime type rather than T, so a derived instance is written with its own
            // members.
            new DataContractJsonSerializer(obj.GetType()).WriteObject(memoryStream, obj);
            memoryStream.Flush();
            return Encoding.UTF8.GetString(memoryStream.ToArray());
        }

        public static T DataContractJsonDeserialize<T>(this string str)
        {
            using var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(str.ToCharArray()));
            var serializer = new DataContractJsonSerializer(typeof(T));
            return (T)serializer.ReadObject(memoryStream);
        }
    }
}
