namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a data-source loader's source schema (ISourceSchema) to and from SSourceSchema; implemented by
/// <see cref="SourceSchemaConverter"/>.
/// </summary>
public interface ISourceSchemaConverter : ISerializationConverter<ISourceSchema, SSourceSchema>
{
}
