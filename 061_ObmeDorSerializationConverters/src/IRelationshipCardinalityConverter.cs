namespace ObmeDor.Serialization.Converters;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts RelationshipCardinality? to and from its serialization model SRelationshipCardinality?; implemented by <see cref="RelationshipCardinalityConverter"/>.
/// </summary>
public interface IRelationshipCardinalityConverter : ISerializationConverter<RelationshipCardinality?, SRelationshipCardinality?>
{
}
