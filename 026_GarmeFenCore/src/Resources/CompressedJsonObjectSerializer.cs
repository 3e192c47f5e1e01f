/*
 * Converts JSON objects to and from text by gzip-compressing the serialized JSON and encoding the
 * bytes as Base64. Deserialization runs the same steps in reverse and returns null for a null
 * input.
 */
using System.IO;
using System.IO.Compression;
using Pelvazo.Serialization;
using static System.Convert;

namespace GarmeFen.Core.Resources;

public class CompressedJsonObjectSerializer : IJsonObjectSerializer
{
    public JsonObject Deserialize(string serialized)
    {
        if(serialized == null) return null;
        using(Stream input = new MemoryStream(FromBase64String(serialized)))
        using(Stream decompressed = new GZipStream(input, CompressionMode.Decompress))
            return decompressed.ParseJsonObject();
    }

    public string Serialize(JsonObject jsonObject)
    {
        using(var output = new MemoryStream())
        {
            // Disposing the gzip stream at the end of this using flushes the compressed data into
            // the buffer, so ToArray below returns the complete output; the true argument keeps
            // output from being disposed along with it.
            using(Stream compressed = new GZipStream(output, CompressionLevel.Fastest, true))
                jsonObject.SerializeJsonObject(compressed);

            //The MemoryStream is still open at this point
            return ToBase64String(output.ToArray());
        }
    }
}
