namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Converts ISourceColumnMapping to and from its serialization model SerializationModel.SSourceColumnMapping; implemented by <see cref="SourceColumnMappingConverter"/>.
/// </summary>
public interface ISourceColumnMappingConverter : ISerializationConverter<ISourceColumnMapping, SerializationModel.SSourceColumnMapping>
{
}
