namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts SourceSchemaColumn to and from its serialization model SSourceColumn; implemented by <see cref="SourceColumnConverter"/>.
/// </summary>
public interface ISourceColumnConverter : ISerializationConverter<SourceSchemaColumn, SSourceColumn>
{
}
