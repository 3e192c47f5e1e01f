/*
 * Converts the SecureString model to and from JSON. On write, the plain value is encrypted with
 * the injected key provider, UTF-8 encoded and emitted as a base64 string. On read, these steps
 * are reversed.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using SerializationModels = GarmeFen.Core.Resources.SerializationModels;
using Pelvazo.Cryptography;

namespace GarmeFen.Resources.Serialization.JsonConverters;

public class SecureStringConverter : JsonConverter<SerializationModels.SecureString>
{
    private IKeyProvider keyProvider;

    public SecureStringConverter(IKeyProvider keyProvider)
    {
        this.keyProvider = keyProvider;
    }

    public override SerializationModels.SecureString Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // The current token must be a base64 JSON string, since GetBytesFromBase64 throws
        // otherwise.
        var encryptedString = Encoding.UTF8.GetString(reader.GetBytesFromBase64());

        return new SerializationModels.SecureString
        {
            Value = encryptedString.Decrypt(this.keyProvider)
        };
    }

    public override void Write(Utf8JsonWriter writer, SerializationModels.SecureString value, JsonSerializerOptions options)
    {
        writer.WriteBase64StringValue(Encoding.UTF8.GetBytes(value.Value.Encrypt(this.keyProvider)));
    }
}
