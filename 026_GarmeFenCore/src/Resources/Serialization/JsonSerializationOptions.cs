using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using GarmeFen.Resources.Serialization.JsonConverters;
using Pelvazo.Cryptography;

namespace GarmeFen.Core.Resources.Serialization;

/// <summary>
/// The System.Text.Json settings of the resource JSON models: camel-case property names, enums as their (member-name
/// attribute) strings, typed primitives (TypedGuid, TypedString, ...) as their bare values.
/// </summary>
public static class JsonSerializationOptions
{
    private static readonly JsonSerializerOptions Copilot = Create(makeReadOnly: true);

    /// <summary>
    /// What the copilot's tools read and write and their schemas describe; one shared, read-only instance.
    /// </summary>
    public static JsonSerializerOptions ForCopilot => Copilot;

    /// <summary>
    /// The same settings for storing or downloading a resource model; a new instance each time, so a caller may
    /// change it (e.g. WriteIndented). Secure strings are written encrypted with the portal's key provider (as the
    /// stored Json.NET models write them).
    /// </summary>
    public static JsonSerializerOptions ForPersistence => Create(makeReadOnly: false);

    private static JsonSerializerOptions Create(bool makeReadOnly)
    {
        var options = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver(),
            Converters = { new JsonStringEnumConverter(), new TypedPrimitiveConverter() },
        };
        if (makeReadOnly)
        {
            options.MakeReadOnly();
        }
        else
        {
            options.Converters.Add(new SecureStringConverter(EncryptionSettingsProvider.KeyProvider));
        }

        return options;
    }
}
