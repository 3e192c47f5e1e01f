namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Converts ISourceMappingColumnReference to and from its serialization model SerializationModel.SSourceMappingColumnReference; implemented by <see cref="SourceMappingColumnReferenceConverter"/>.
/// </summary>
public interface ISourceMappingColumnReferenceConverter : ISerializationConverter<ISourceMappingColumnReference, SerializationModel.SSourceMappingColumnReference>
{
}
